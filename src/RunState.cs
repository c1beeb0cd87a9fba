/*
 * Runs the cat 4–12 units left or right at speed 5, plays a walking sound during the move and
 * finishes on arrival. GroomingState is its only follow-up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RunState : CatState
{
    readonly float SPEED = 5f;

    readonly float MIN_DISTANCE = 4f;
    readonly float MAX_DISTANCE = 12f;

    public UnityEvent OnFinish => onFinish;
    public List<CatState> AllowedStates
    {
        get
        {
            List<CatState> allowedStates = new List<CatState>();
            allowedStates.Add(new GroomingState());
            return allowedStates;
        }
    }

    UnityEvent onFinish = new UnityEvent();

    public async void StartAction()
    {
        if (CatBehaviour.Instance == null)
        {
            return;
        }
        CatBehaviour.Instance.StartAnimation(GetType().Name);
        AudioManager.Instance.PlaySFX("CatWalk2");

        // A coin flip picks the sign; Range(-4, -12) still yields a value between -4 and -12.
        var movementDirection = new System.Random().NextDouble() >= 0.5 ? UnityEngine.Random.Range(MIN_DISTANCE, MAX_DISTANCE) : UnityEngine.Random.Range(-MIN_DISTANCE, -MAX_DISTANCE);

        Transform catTransform = CatBehaviour.Instance.transform;
        Vector3 destination = new Vector3(catTransform.position.x + movementDirection, catTransform.position.y, catTransform.position.z);

        // Targets beyond x ±8.9 are mirrored, and held within ±8.9. A cat at 6 running +5 would
        // reach 11, so it goes to 1 instead.
        if (destination.x > 8.9f || destination.x < -8.9f)
        {
            destination = new Vector3(Mathf.Clamp(catTransform.position.x - movementDirection, -8.9f, 8.9f), catTransform.position.y, catTransform.position.z);
        }

        // MoveCat returns when the cat arrives, the game ends or the cat is destroyed.
        await CatBehaviour.Instance.MoveCat(SPEED, destination);
        AudioManager.Instance.StopSFX("CatWalk2");

        // If the cat has switched to another state since, StartState has removed the listeners and
        // nothing follows.
        OnFinish.Invoke();
    }
}
