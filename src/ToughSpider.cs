using UnityEngine;

/// <summary>
/// Slower, larger spider; values are set before base.Start so the size scaling uses them.
/// </summary>
public class ToughSpider : Spider
{
    #region MonoBehaviour

    public new void Start()
    {
        speed = 100f;
        groundSpeed = 0.7f;
        sizeScale = 1.25f;
        base.Start();
    }

    /// <summary>
    /// Calls Move only in play, as the base FixedUpdate does.
    /// </summary>
    private void FixedUpdate()
    {
        if (!GameManager.InGame)
            return;

        base.Move();
    }

    #endregion
}
