/// <summary>
/// How much of one heart is filled; HealthHeartPanel casts 0 and 1 to it.
/// </summary>
public enum HeartStatus
{
    Empty = 0,
    Full = 1
}
