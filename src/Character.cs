using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the NPC's sprite object. The roles are set in the scene; Father counts as an adviser.
/// </summary>
public class Character : MonoBehaviour
{
    public bool IsSpartess;
    public bool IsPythia;
    public bool IsAdviser;

    private SpriteRenderer  _spriteRenderer;
    private GameObjectMover _mover;
    private Coroutine       _unfreezeCoroutine;

    void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _mover = GetComponentInParent<GameObjectMover>();
    }

    /// <summary>
    /// The sprite faces right unless flipped.
    /// </summary>
    public void FaceToward(Vector3 target)
    {
        _spriteRenderer.flipX = target.x < transform.position.x;
    }

    /// <summary>
    /// Pauses the mover for that long. A mover paused by something else is left alone; a freeze
    /// of ours that is still running starts over.
    /// </summary>
    public void FreezeFor(float seconds)
    {
        if (_unfreezeCoroutine != null)
        {
            StopCoroutine(_unfreezeCoroutine);
        }
        else if (_mover == null || _mover.Paused)
        {
            return;
        }

        _mover.Paused = true;
        _unfreezeCoroutine = StartCoroutine(Unfreeze(seconds));
    }

    IEnumerator Unfreeze(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        _mover.Paused = false;
        _unfreezeCoroutine = null;
    }
}
