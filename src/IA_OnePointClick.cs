using UnityEngine;

/// <summary>
/// The touch went down at pos (screen pixels).
/// </summary>
public class IA_OnePointClick : InputAction
{
    public Vector2 pos;

    public IA_OnePointClick(Vector2 pos) : base((int)Actions.ONE_TOUCH_BEGIN)
    {
        this.pos = pos;
    }
}
