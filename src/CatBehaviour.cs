/*
 * Runs the cat's state machine and movement. StartState unhooks the old state, hooks StateFinished
 * to the new one and starts it. When a state finishes, a random allowed state follows. HurtCat
 * forces a panic once until some state finishes.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;

public class CatBehaviour : Singleton<CatBehaviour>
{
    public Animator animator;
    [SerializeField] private Vector3 startPos = new Vector3(0f, 0f, 0f);
    [SerializeField] private SpriteRenderer _spriteRenderer;

    private CatState currentState;

    private System.Random random = new System.Random();
    private bool _isInPanic;

    private void Start()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }

        transform.position = startPos;
    }

    public void StartState(CatState newState)
    {
        if (currentState != null)
        {
            // Clearing the old listeners keeps a replaced state's late finish from triggering a
            // transition.
            currentState.OnFinish?.RemoveAllListeners();
        }
        Debug.Log("Starting new state " + newState.GetType().Name);
        currentState = newState;
        currentState.OnFinish?.AddListener(StateFinished);

        currentState.StartAction();
    }

    private void StateFinished()
    {
        var rand = random.Next(currentState.AllowedStates.Count);
        StartState(currentState.AllowedStates[rand]);
        // This clears after any state finishes, so the PanicState-to-RunState handoff re-arms
        // HurtCat.
        _isInPanic = false;
    }

    public void HurtCat()
    {
        if (!_isInPanic)
        {
            StartState(new PanicState());
            _isInPanic = true;

            UIManager.Instance.PlayerTakesDamage(1);
        }
    }

    public async Task MoveCat(float speed, Vector3 targetPos)
    {
        // Polls every 20 ms, stepping by the last frame's deltaTime. It stops when the game ends,
        // the cat is destroyed or the cat is within 0.01 units.
        while (GameManager.InGame && this != null && Vector3.Distance(transform.position, targetPos) > 0.01f)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);
            await Task.Delay(20);
        }
    }

    public void StartAnimation(string animName)
    {
        animator.SetTrigger(animName);
    }
}
