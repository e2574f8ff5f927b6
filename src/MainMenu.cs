/*
 * Menu button handlers. PlayGame loads the scene after the active one in build order, and pause or
 * resume shows or hides PauseScreen while setting Time.timeScale to 0 or 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public GameObject PauseScreen;

    public void PlayGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
    public void QuitGame()
    {
        Debug.Log("QUIT!");
        Application.Quit();
    }

    public void ResumeGame()
    {
        Time.timeScale = 1f;
        PauseScreen.SetActive(false);
    }

    public void PauseGame()
    {
        PauseScreen.SetActive(true);
        Time.timeScale = 0f;
    }
}
