/*
 * Plays the idle animation for a few seconds, then finishes. The next state is chosen with equal
 * chance from grooming, walking and running.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;

public class IdleState : CatState
{
    public UnityEvent OnFinish => onFinish;
    public List<CatState> AllowedStates
    {
        get
        {
            List<CatState> allowedStates = new List<CatState>();
            allowedStates.Add(new GroomingState());
            allowedStates.Add(new WalkState());
            allowedStates.Add(new RunState());
            return allowedStates;
        }
    }

    private UnityEvent onFinish = new UnityEvent();    

    public async void StartAction()
    {
        CatBehaviour.Instance.StartAnimation(GetType().Name);
        // Integer Range gives 3, 4 or 5, so the wait is 3–5 s.
        await Task.Delay(UnityEngine.Random.Range(3, 6) * 1000);
        OnFinish.Invoke();
    }
}
