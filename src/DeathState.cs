/*
 * Plays the death animation; null OnFinish and AllowedStates leave the cat in this state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DeathState : CatState
{
    public UnityEvent OnFinish => null;

    public List<CatState> AllowedStates => null;

    public void StartAction()
    {
        CatBehaviour.Instance.StartAnimation(GetType().Name);
    }
}
