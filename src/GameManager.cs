/*
 * Owns the static InGame flag that other components check each frame. It starts the cat walking on
 * StartGame and switches the cat to DeathState when UIManager reports game over.
 */
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    [SerializeField] private UIManager UIManager;
    
    /// <summary>
    /// Static, so it is read without the singleton instance.
    /// </summary>
    public static bool InGame;

    // Start is called before the first frame update
    void Start()
    {
        UIManager.OnGameOver += OnGameOver;
    }

    private void OnDestroy()
    {
        UIManager.OnGameOver -= OnGameOver;
    }

    private void OnGameOver()
    {
        CatBehaviour.Instance.StartState(new DeathState());
        InGame = false;
    }

    public void StartGame()
    {
        CatBehaviour.Instance.StartState(new WalkState());
        InGame = true;
    }    

    public void GameOver()
    {
        InGame = false;
    }
}
