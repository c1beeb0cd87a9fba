/*
 * Escape toggles a pause that shows the overlay and freezes game time with Time.timeScale 0.
 * Resume, Restart and Exit are button entry points.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseManager : MonoBehaviour
{
    public GameObject pauseOverlay;
    private bool isPaused = false;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TogglePause();
        }
    }

    public void TogglePause()
    {
        isPaused = !isPaused;

        if (isPaused)
        {
            pauseOverlay.SetActive(true);
            Time.timeScale = 0f;
        }
        else
        {
            pauseOverlay.SetActive(false);
            Time.timeScale = 1f;
        }
    }

    public void ResumeGame()
    {
        isPaused = false;
        pauseOverlay.SetActive(false);
        Time.timeScale = 1f;
    }

    public void RestartGame()
    {
        // timeScale is global and survives a scene load, so it is restored first; otherwise the
        // reloaded scene would start frozen.
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void ExitGame()
    {
        Time.timeScale = 1f;

        Application.Quit();
    }
}
