/*
 * Immediately loads the scene named by PlayerState.ReadSceneToLoadOnApplicationStart, given
 * FirstSceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OnApplicationStart : MonoBehaviour
{
    public string FirstSceneName = "1_Intro";

    private void Start()
    {
        SceneManager.LoadScene(PlayerState.ReadSceneToLoadOnApplicationStart(FirstSceneName));
    }
}
