/*
 * Runs the end-of-game and leaderboard screens. While enabled, it listens to UIManager's static
 * OnGameOver event. The first raise shows the game-over canvas, takes the total from the scene's
 * ScoreManager, records it under the stored player name through LeaderboardManager and shows it.
 * The leaderboard button swaps to a second canvas whose rows are rebuilt from LeaderboardManager's
 * list, and the entry types are serializable so JsonUtility can store them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System;

[Serializable]
public class LeaderboardEntry
{
    public string playerName;
    public int score;

    public LeaderboardEntry(string playerName, int score)
    {
        this.playerName = playerName;
        this.score = score;
    }
}

[Serializable]
public class LeaderboardData
{
    public System.Collections.Generic.List<LeaderboardEntry> entries = new System.Collections.Generic.List<LeaderboardEntry>();
}

public class GameOverManager : MonoBehaviour
{
    public GameObject gameOverCanvas;

    [SerializeField] private VerticalLayoutGroup leaderboardList;
    public TextMeshProUGUI finalScoreText;

    /// <summary>
    /// The first ShowGameOverScreen call latches this flag, so repeated OnGameOver raises can't add
    /// the same score twice. Only a scene reload, which recreates this component, clears it.
    /// </summary>
    private bool isGameOver = false;

    public GameObject leaderboardCanvas;
    public Button leaderboardButton;

    private void Start()
    {
        if (leaderboardButton != null)
        {
            // Clearing first keeps the button to a single ShowLeaderboardScreen listener, even if
            // one was also wired in the Inspector.
            leaderboardButton.onClick.RemoveAllListeners(); 
            leaderboardButton.onClick.AddListener(ShowLeaderboardScreen);
            Debug.Log("Listener added to leaderboardButton");
        }

        gameOverCanvas.SetActive(false); 
        leaderboardCanvas.SetActive(false);
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps the static event from holding on
        // to a destroyed component after a scene reload.
        UIManager.OnGameOver += ShowGameOverScreen;
    }

    private void OnDisable()
    {
        UIManager.OnGameOver -= ShowGameOverScreen;
    }

    public void ShowGameOverScreen()
    {
        if (isGameOver) return;

        isGameOver = true;
        gameOverCanvas.SetActive(true);

        int score = FindObjectOfType<ScoreManager>().GetScore();

        string currentTime = DateTime.Now.ToString("HH:mm");
        // The fallback applies only when the key was never set. PreGameOverlayManager stores names
        // with a time suffix, for example "Ann (14:05)".
        string playerName = PlayerPrefs.GetString("PlayerName", "Player " + currentTime);

        if (string.IsNullOrEmpty(playerName))
        {
            playerName = "Anonymous"; 
        }

        FindObjectOfType<LeaderboardManager>().AddEntry(playerName, score);

        finalScoreText.text = $"Score: {score}";
    }

    public void RestartGame()
    {
        UIManager.Instance.ResetGame();

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void ShowLeaderboardScreen()
    {
        gameOverCanvas.SetActive(false);
        leaderboardCanvas.SetActive(true);

        PromptForName();
    }

    private void PromptForName()
    {
        UpdateLeaderboardUI();
    }

    private void UpdateLeaderboardUI()
    {
        if (leaderboardList == null)
        {
            return;
        }

        // Old rows are removed so each call redraws the list from scratch instead of appending to
        // it.
        foreach (Transform child in leaderboardList.transform)
        {
            Destroy(child.gameObject); 
        }

        LeaderboardManager leaderboardManager = FindObjectOfType<LeaderboardManager>();

        LeaderboardData leaderboardData = leaderboardManager.leaderboard;

        for (int i = 0; i < leaderboardData.entries.Count; i++)
        {
            var entry = leaderboardData.entries[i];
            // Rank comes from list position, which matches score order because AddEntry sorts
            // highest first before saving.
            int rank = i + 1; 

            GameObject textObject = new GameObject("Entry", typeof(TextMeshProUGUI), typeof(LayoutElement));

            TextMeshProUGUI text = textObject.GetComponent<TextMeshProUGUI>();
            text.text = $"{rank}. {entry.playerName.ToUpper()}: {entry.score}"; 
            text.fontSize = 44;
            text.fontStyle = FontStyles.Bold;
            text.alignment = TextAlignmentOptions.Center;
            text.font = Resources.Load<TMP_FontAsset>("BubbleSpiderFont(ttf) SDF 1");

            LayoutElement layoutElement = textObject.GetComponent<LayoutElement>();
            layoutElement.preferredWidth = 600f; 
            layoutElement.flexibleHeight = 0f; 

            RectTransform textTransform = textObject.GetComponent<RectTransform>();
            textTransform.SetParent(leaderboardList.transform, false); 
            textTransform.localScale = Vector3.one;

            textTransform.sizeDelta = new Vector2(600f, textTransform.sizeDelta.y);

            textTransform.anchorMin = new Vector2(0.5f, 1f);
            textTransform.anchorMax = new Vector2(0.5f, 1f);
            textTransform.pivot = new Vector2(0.5f, 1f);

            textTransform.anchoredPosition = new Vector2(0f, textTransform.anchoredPosition.y);
        }
    }
}
