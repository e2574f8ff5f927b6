/*
 * Escape toggles between paused and running. Pausing shows PauseScreen, hides gameGUI and sets
 * Time.timeScale to 0; resuming reverses each of these steps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public GameObject PauseScreen;
    public GameObject gameGUI;


    /// <summary>
    /// Static so other scripts can read it without a reference; player skips its Update work while
    /// it is true, and the value persists across scene loads.
    /// </summary>
    public static bool isPaused = false;

    public void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (isPaused)
            {
                ResumeGame();
            } else
            {
                PauseGame();
            }
        }
    }


    public void QuitGame()
    {
        Debug.Log("QUIT!");
        Application.Quit();
    }

    public void ResumeGame()
    {
        PauseScreen.SetActive(false);
        gameGUI.SetActive(true);
        isPaused = false;
        Time.timeScale = 1f;
    }

    public void PauseGame()
    {
        PauseScreen.SetActive(true);
        gameGUI.SetActive(false);
        isPaused = true;
        Time.timeScale = 0f;
    }
}
