/*
 * Shows an NPC's speech bubble for a time that grows with the message length, and plays a talking
 * animation while it is up. When the player's trigger collider enters, the NPC can turn toward the
 * player, and the encounter is reported to GameStateManager. Other code starts speech by calling
 * TryToSay or TryToSaySomething. At most one Say coroutine runs at a time; it is tracked in
 * _sayCoroutine, and Say clears that field when it ends. Start must have run before any TryToSay
 * call, because it caches the character, animator and bubble text.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CharacterTalkingBehavior : MonoBehaviour
{
    public GameObject SpeechBubble;
    [Multiline]
    public string Monologue;
    public bool FacePlayerToSpeak = true;
    public string Name;

    public bool IsSpartess          { get { return _character.IsSpartess; } }
    public bool IsPythia            { get { return _character.IsPythia; } }
    public bool IsAdviser           { get { return _character.IsAdviser; } }

    public UnityEngine.Events.UnityEvent        OnFinishedTalking;

    // private
    private Transform       _transform;
    private Character       _character;
    private Animator        _animator;
    private Text            _speechBubbleText;
    private Coroutine       _sayCoroutine;

    protected void Start() 
    {
        // GetComponentInParent also searches this GameObject itself, so this returns this object's
        // own Transform.
        _transform          = GetComponentInParent<Transform>();
        _character          = GetComponentInParent<Character>();
        _animator           = GetComponentInParent<Animator>();
        if(SpeechBubble != null) 
        {
            // The first Text found under the bubble gets the message; if the bubble has no Text,
            // indexing the empty array throws here.
            _speechBubbleText   = SpeechBubble.GetComponentsInChildren<Text>()[0];
            SpeechBubble.SetActive(false);
        }
        // Start overwrites Name with the parent GameObject's name, so any value set in the
        // inspector is replaced. This line throws if the object has no parent.
        Name = transform.parent.gameObject.name;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only the player's trigger collider counts, so a player with both a solid and a trigger
        // collider fires this once per entry.
        if (other.CompareTag("Player") && other.isTrigger)
        {
            if (FacePlayerToSpeak)
            {
                _character.FaceToward(other.transform.position);
            }
            GameStateManager.Instance.OnEncounter(this);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player") && other.isTrigger)
        {
            if (FacePlayerToSpeak)
            {
                _character.FaceToward(other.transform.position);
            }
        }
    }

    public void TryToSaySomething()
    {
        if (!string.IsNullOrWhiteSpace(Monologue))
        {
            TryToSay(Monologue, false);
        }
    }

	public void TryToSay(string message, bool canInterrupt = true)
	{
        if(SpeechBubble == null || _speechBubbleText == null) 
        {
            Debug.LogError("UI Canvas Speech Bubble is missing for this NPC. Nothing will be said.");
            return;
        }
        // While a message is playing, a non-interrupting call is ignored. An interrupting call
        // stops the old coroutine before its cleanup runs; the new Say shows the bubble again, and
        // only the new message fires OnFinishedTalking.
        if (_sayCoroutine == null)
		{
            _sayCoroutine = StartCoroutine(Say(message));
        } else if (canInterrupt)
        {
            StopCoroutine(_sayCoroutine);
            _sayCoroutine = StartCoroutine(Say(message));
        }
    }

    IEnumerator Say(string message)
    {
        var delaySeconds = CalculateMessageDelayTime(message);
        _speechBubbleText.text = message;
        // Shifts the bubble along x by the gap between it and the NPC, which lines it up over the
        // NPC without touching y.
        SpeechBubble.transform.Translate(_transform.position.x - SpeechBubble.transform.position.x, 0, 0);
        // Keeps the character frozen for exactly as long as the bubble is shown.
        _character.FreezeFor(delaySeconds);
        SpeechBubble.SetActive(true);
        if(_animator) 
        {
            _animator.SetBool("Talking", true);
        }
        yield return new WaitForSeconds(delaySeconds);
        SpeechBubble.SetActive(false);
        if (_animator)
        {
            _animator.SetBool("Talking", false);
        }
        if (OnFinishedTalking != null)
        {
            OnFinishedTalking.Invoke();
        }
        _sayCoroutine = null;
    }

    float CalculateMessageDelayTime(string message)
    {
        // Integer division adds one second for each full 8 characters past the first 8. For
        // example, 15 characters give 3 seconds, 16 give 4, and 30 give 3 + 22/8 = 5.
        return 3 + (Mathf.Max(message.Length - 8, 0) / 8);
    }
}
