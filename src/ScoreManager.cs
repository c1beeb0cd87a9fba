/*
 * Adds up the score from UIManager.OnScoreIncreased and mirrors it into scoreText. ResetScore
 * zeroes both, and GameOverManager reads the total through GetScore.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public TextMeshProUGUI scoreText;
    private int score;


    private void OnEnable()
    {
        // The subscription lives only while the component is enabled, so a disabled manager misses
        // increases.
        UIManager.OnScoreIncreased += UpdateScore;
    }

    private void OnDisable()
    {
        UIManager.OnScoreIncreased -= UpdateScore;
    }

    private void UpdateScore(int amount)
    {
        score += amount;
        scoreText.text = score.ToString();
    }

    public void ResetScore()
    {
        score = 0;
        scoreText.text = score.ToString();
    }

    public int GetScore()
    {
        return score; 
    }
}
