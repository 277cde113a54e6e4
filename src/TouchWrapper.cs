using UnityEngine;

/// <summary>
/// A touch as the touch handlers see it.
/// </summary>
public class TouchWrapper
{
    public Vector2 position;
    public Vector2 deltaPosition;

    /// <summary>
    /// Where the touch began.
    /// </summary>
    public Vector2 downPosition;
}
