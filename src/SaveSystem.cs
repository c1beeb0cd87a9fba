/*
 * Singleton holding a dictionary of integer scores keyed by string.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveSystem : Singleton<SaveSystem>
{
    [SerializeField] public Dictionary<string, int> Scores = new Dictionary<string, int>();
}
