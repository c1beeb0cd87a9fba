/*
 * Plays the panic animation and a meow, waits one second, then finishes; RunState is its only
 * follow-up.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;

public class PanicState : CatState
{
    public UnityEvent OnFinish => onFinish;
    public List<CatState> AllowedStates
    {
        get
        {
            List<CatState> allowedStates = new List<CatState>();
            allowedStates.Add(new RunState());
            return allowedStates;
        }
    }

    private UnityEvent onFinish = new UnityEvent();
    
    public async void StartAction()
    {
        CatBehaviour.Instance.StartAnimation(GetType().Name);
        AudioManager.Instance.PlaySFX("CatMeow");
        await Task.Delay(1000);
        OnFinish.Invoke();     
    }
}
