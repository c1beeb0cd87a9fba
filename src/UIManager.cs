/*
 * Central hub that turns calls into static events. Damage, score and game-over raises reach
 * HealthHeartPanel, ScoreManager and GameOverManager, while ResetGame resets the linked score and
 * heart panels directly.
 */
using UnityEngine;
using System;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public HealthHeartPanel healthPanel;
    public ScoreManager scoreManager;

    public static event Action<int> OnDamageTaken;
    public static event Action<int> OnScoreIncreased;
    public static event Action OnGameOver;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // The first instance keeps Instance, and any later copy destroys its whole GameObject.
            Destroy(gameObject);
        }
    }

    public void PlayerTakesDamage(int damage)
    {
        OnDamageTaken?.Invoke(damage);
    }

    public void IncreaseScore(int amount)
    {
        OnScoreIncreased?.Invoke(amount);
    }

    public void TriggerGameOver()
    {
        OnGameOver?.Invoke();
    }

    public void ResetGame()
    {
        scoreManager.ResetScore();
        healthPanel.ResetHearts();
    }

    private void Update()
    {
        HandleKeyboardInput();
    }

    private void HandleKeyboardInput()
    {
        // Keys 1 and 2 inject one damage or one point through the same events that gameplay uses.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            PlayerTakesDamage(1);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            IncreaseScore(1);
        }
    }
}
