using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// One behaviour of the cat. OnFinish is raised when the state ends, and the cat then starts one
/// of AllowedStates at random.
/// </summary>
public interface CatState
{
    UnityEvent OnFinish { get; }

    List<CatState> AllowedStates { get; }

    void StartAction();
}
