/*
 * Plays the credits. Text blocks under TextCanvas are hidden in Awake and then shown one at a time
 * by a chain of coroutines. ActivateCreditsTextBlock waits for the block's delay and shows it;
 * unless the block pauses, it then starts FadeAwayCreditsTextBlock, which hides the block and
 * activates the next one. A pausing block stays up until ResumeCreditsTextBlockIteration is
 * called. Awake also saves this scene as the start scene and fills the stats table from the saved
 * player state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class CreditsTextManager : MonoBehaviour
{
    // public
    public GameObject TextCanvas;
    public AnimatedObjectManager AnimatedObjectManager;
    public GameObject Stats;
    public GameObject InventoryImages;
    public string SceneToRestart = "1_Intro";

    /// <summary>
    /// This is the shared cursor into the list of CreditsTextBlockManager components under
    /// TextCanvas.
    /// </summary>
    public int CurrentCreditsTextBlockIndex;

    private void Awake()
    {
        // Saves this scene as the one to load when the application next starts.
        PlayerState.SaveSceneToLoadOnApplicationStart(SceneManager.GetActiveScene().name);
        for(int i = 0; i < TextCanvas.transform.childCount; i++)
        {
            TextCanvas.transform.GetChild(i).gameObject.SetActive(false);
        }
        PrepareStats();
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ActivateCreditsTextBlock(GetCurrentCreditsTextBlock()));
    }
    public IEnumerator ActivateCreditsTextBlock(CreditsTextBlockManager creditsTextBlock)
    {
        yield return new WaitForSeconds(creditsTextBlock.SecondsToBecomeActive);

        if (!string.IsNullOrEmpty(creditsTextBlock.AnimatedObjectStepOnActivation))
        {
            AnimatedObjectManager.OnAnimationComplete(creditsTextBlock.AnimatedObjectStepOnActivation);
        }
        creditsTextBlock.Show();

        // A pausing block starts no fade, so the chain stops here until
        // ResumeCreditsTextBlockIteration restarts it.
        if (!creditsTextBlock.ShouldPause)
        {
            StartCoroutine(FadeAwayCreditsTextBlock(creditsTextBlock));
        }

        if (creditsTextBlock.ButtonToActivate != null)
        {
            StartCoroutine(ActivateButton(creditsTextBlock.ButtonToActivate, creditsTextBlock.SecondsToActivateButton));
        }
    }

    public IEnumerator FadeAwayCreditsTextBlock(CreditsTextBlockManager creditsTextBlock)
    {
        yield return new WaitForSeconds(creditsTextBlock.SecondsToFadeAway);
        creditsTextBlock.FadeAway();
        StartCoroutine(ActivateCreditsTextBlock(GetNextCreditsTextBlock()));
    }

    IEnumerator ActivateButton(Button button, float delay)
    {
        yield return new WaitForSeconds(delay);
        button.gameObject.SetActive(true);
        button.Select();
        button.OnSelect(null);
    }

    public void ResumeCreditsTextBlockIteration()
    {
        StartCoroutine(FadeAwayCreditsTextBlock(GetCurrentCreditsTextBlock()));
        // Hides the currently selected UI object; this throws if nothing is selected.
        EventSystem.current.currentSelectedGameObject.SetActive(false);
    }

    public void RestartGame()
    {
        PlayerState.Reset();
        // Resets the saved player state before loading, so the restarted game begins from fresh
        // values.
        SceneManager.LoadScene(SceneToRestart);
    }

    CreditsTextBlockManager GetCurrentCreditsTextBlock()
    {
        // The list is rebuilt on every call. Inactive blocks are included because Awake
        // deactivated all of them.
        return TextCanvas.transform.GetComponentsInChildren<CreditsTextBlockManager>(true)[CurrentCreditsTextBlockIndex];
    }

    CreditsTextBlockManager GetNextCreditsTextBlock()
    {
        var nextCreditTextBlockBlock = GetCurrentCreditsTextBlock().NextCreditTextBlockBlock;
        // A non-negative NextCreditTextBlockBlock jumps straight to that index. Otherwise the
        // cursor advances and wraps by child count; with 5 children at index 4, (4+1)%5 = 0.
        if(nextCreditTextBlockBlock >= 0) 
        {
            CurrentCreditsTextBlockIndex = nextCreditTextBlockBlock;
        }
        else
        {
            CurrentCreditsTextBlockIndex = (CurrentCreditsTextBlockIndex + 1) % TextCanvas.transform.childCount;
        }
        return GetCurrentCreditsTextBlock();
    }

    void PrepareStats()
    {
        var playerState = PlayerState.Read();
        // Writes rows 1 to 8 of Stats, each into the Text of the row's second child; row 0 is left
        // unchanged.
        SetStatsValue(1, playerState.StatsLivesLost);
        SetStatsValue(2, playerState.StatsHeartsLost);
        SetStatsValue(3, playerState.StatsVirusInfections);
        SetStatsValue(4, CharacterInfectingBehavior.InfectedNpcManager.Instance.AllHealedNpcs);
        SetStatsValue(5, playerState.CurrentDay.ToString());
        SetStatsValue(6, playerState.Health.ToString());
        SetStatsValue(7, playerState.Satiation.ToString());
        SetStatsValue(8, playerState.Coins.ToString());
    }

    private void SetStatsValue(int rowIndex, string value)
    {
        Stats.transform.GetChild(rowIndex).GetChild(1).GetComponent<Text>().text = value;
    }

    private void SetStatsValue(int rowIndex, float value)
    {
        // RoundToInt rounds a value ending in .5 to the even integer, so 2.5 shows as 2.
        SetStatsValue(rowIndex, Mathf.RoundToInt(value).ToString());
    }

    private void SetStatsValue(int rowIndex, int value)
    {
        SetStatsValue(rowIndex, value.ToString());
    }
}
