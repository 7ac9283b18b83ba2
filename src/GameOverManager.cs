/*
 * Selects and highlights the Play Again button on start. Continue loads the scene name PlayerState
 * returns, given FirstSceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public  class GameOverManager : MonoBehaviour {
    public string FirstSceneName = "1_Intro";

    public Button PlayAgainButton;

	// Use this for initialization
	void Start () {
        PlayAgainButton.Select();
        // Passing null still puts the button into its highlighted look.
        PlayAgainButton.OnSelect(null);
	}

    public void Continue()
    {
        var sceneToOpen = PlayerState.ReadSceneToLoadOnApplicationStart(FirstSceneName);
        SceneManager.LoadScene(sceneToOpen);
    }
}
