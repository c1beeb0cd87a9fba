/*
 * Holds one bubble type's settings: sprite, rise speed, empty and filled lifespans, how many
 * spiders it catches, size and growth time.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Bubble", menuName = "Bubbles/Bubble", order = 1)]
public class Bubble : ScriptableObject
{
    public Sprite Sprite;
    public float Speed = 1;
    public float EmptyLifespan = 1;
    public float FilledLifespan = 1;
    public int MaxSpidersToCatch = 1;
    [Range(0.5f, 3f)]
    public float Size = 1f;
    [Header("Time in seconds\n-1 for immediate")]
    public float BlowUpTime = -1f;
}
