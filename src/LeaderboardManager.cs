/*
 * Holds the leaderboard in memory and mirrors it to leaderboard.json under the persistent data
 * path. Awake loads the file if present, and each AddEntry sorts highest score first and rewrites
 * the whole file.
 */
using UnityEngine;
using System.IO;

public class LeaderboardManager : MonoBehaviour
{
    public LeaderboardData leaderboard = new LeaderboardData(); 

    private string filePath;

    private void Awake()
    {
        filePath = Path.Combine(Application.persistentDataPath, "leaderboard.json");

        LoadLeaderboard();
    }

    public void AddEntry(string playerName, int score)
    {
        leaderboard.entries.Add(new LeaderboardEntry(playerName, score));

        leaderboard.entries.Sort((a, b) => b.score.CompareTo(a.score));

        SaveLeaderboard();
    }

    public void SaveLeaderboard()
    {
        string json = JsonUtility.ToJson(leaderboard, true);

        File.WriteAllText(filePath, json);

        Debug.Log("Leaderboard saved to " + filePath);
    }

    public void LoadLeaderboard()
    {
        if (File.Exists(filePath))
        {
            string json = File.ReadAllText(filePath);

            // Replaces the whole list object, so callers read the leaderboard field afresh rather
            // than keep an old reference.
            leaderboard = JsonUtility.FromJson<LeaderboardData>(json);
            Debug.Log("Leaderboard loaded successfully.");
        }
        else
        {
            Debug.Log("No leaderboard file found. Starting with an empty leaderboard.");
        }
    }
}
