using UnityEngine;

/// <summary>
/// The touch is held still at pos (screen pixels).
/// </summary>
public class IA_OnePointPress : InputAction
{
    public Vector2 pos;

    public IA_OnePointPress(Vector2 pos) : base((int)Actions.ONE_TOUCH_PRESS)
    {
        this.pos = pos;
    }
}
