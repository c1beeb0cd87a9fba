/*
 * Plays the grooming animation for a random time, then finishes; IdleState is its only follow-up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GroomingState : CatState
{
    public UnityEvent OnFinish => onFinish;
    public List<CatState> AllowedStates
    {
        get
        {
            List<CatState> allowedStates = new List<CatState>();
            allowedStates.Add(new IdleState());
            return allowedStates;
        }
    }

    private UnityEvent onFinish = new UnityEvent();

    private int groomTime = 10;

    public async void StartAction()
    {
        CatBehaviour.Instance.StartAnimation(GetType().Name);
        // Integer Range excludes the maximum, so the wait is 6000–11999 ms.
        groomTime = Random.Range(6000, 12000);
        Debug.Log($"Groom Time: {groomTime / 1000f}s");
        await System.Threading.Tasks.Task.Delay(groomTime);
        OnFinish.Invoke();
    }
}
