/*
 * Shows a name-entry overlay at launch with the game and leaderboard canvases hidden. StartGame
 * stores the entered name in PlayerPrefs, swaps to the game canvas and calls GameManager to begin
 * play.
 */
using UnityEngine;
using TMPro;

public class PreGameOverlayManager : MonoBehaviour
{
    public GameObject preGameOverlayCanvas;
    public TMP_InputField nameInputField;

    public GameObject gameCanvas; 
    public GameObject leaderboardCanvas; 

    private string playerName;

    private void Start()
    {
        preGameOverlayCanvas.SetActive(true);

        if (gameCanvas != null)
        {
            gameCanvas.SetActive(false);
        }

        if (leaderboardCanvas != null)
        {
            leaderboardCanvas.SetActive(false);
        }
    }

    public void StartGame()
    {
        playerName = nameInputField.text.Trim(); 
        var timeSuffix = " (" + System.DateTime.Now.ToString("HH:mm") + ")";

        if (string.IsNullOrEmpty(playerName))
        {
            Debug.LogWarning("Player name is empty. Setting to default.");
            playerName = "Player";
        }

        Debug.Log("Player Name: " + playerName);

        // The clock suffix tells same-named runs apart on the leaderboard. "Ann" at 14:05 is saved
        // as "Ann (14:05)", and a blank entry becomes "Player (14:05)".
        PlayerPrefs.SetString("PlayerName", playerName + timeSuffix);

        preGameOverlayCanvas.SetActive(false);


        if (gameCanvas != null)
        {
            gameCanvas.SetActive(true);
        }
        GameManager.Instance.StartGame();
    }
}
