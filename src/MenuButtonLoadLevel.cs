/*
 * Preselects the play-again button at start so keyboard or gamepad input can use it, and loads
 * scenes by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuButtonLoadLevel : MonoBehaviour
{
    public Button _playAgainButton;
    
    private void Start()
    {
        _playAgainButton.Select();
        _playAgainButton.OnSelect(null);
    }

    public void LoadLevel(string levelToLoad)
    {
        SceneManager.LoadScene(levelToLoad);
    }
}
