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
    /// Calls Move without the InGame check the base FixedUpdate has.
    /// </summary>
    private void FixedUpdate()
    {
        base.Move();
    }

    #endregion
}
