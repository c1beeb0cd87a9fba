/*
 * Walks the cat 1–4 units left or right at speed 2, plays a walking sound during the move and
 * finishes on arrival. IdleState is its only follow-up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class WalkState : CatState
{
    readonly float MIN_DISTANCE = 1f;
    readonly float MAX_DISTANCE = 4f;

    public UnityEvent OnFinish => _onFinish;
    public List<CatState> AllowedStates
    {
        get
        {
            List<CatState> allowedStates = new List<CatState>();
            allowedStates.Add(new IdleState());
            return allowedStates;
        }
    }

    UnityEvent _onFinish = new UnityEvent();
    private float speed = 2f;

    public async void StartAction()
    {
        if (CatBehaviour.Instance == null)
        {
            return;
        }
        CatBehaviour.Instance.StartAnimation(GetType().Name);
        AudioManager.Instance.PlaySFX("CatWalk1");

        // A coin flip picks the sign; Range(-1, -4) still yields a value between -1 and -4.
        var movementDirection = new System.Random().NextDouble() >= 0.5 ? UnityEngine.Random.Range(MIN_DISTANCE, MAX_DISTANCE) : UnityEngine.Random.Range(-MIN_DISTANCE, -MAX_DISTANCE);

        Vector3 catPosition = CatBehaviour.Instance.transform.position;
        Vector3 destination = new Vector3(catPosition.x + movementDirection, catPosition.y, catPosition.z);

        if (destination.x > 8.9f || destination.x < -8.9f)
        {
            // The move is mirrored but not clamped: a cat at 8 walking +2 would reach 10, so it
            // goes to 6.
            destination = new Vector3(catPosition.x - movementDirection, catPosition.y, catPosition.z);
        }

        await CatBehaviour.Instance.MoveCat(speed, destination);
        AudioManager.Instance.StopSFX("CatWalk1");

        // A replaced state's late Invoke has no listeners, because StartState removed them.
        OnFinish.Invoke();
    }
}
