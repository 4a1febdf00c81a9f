using UnityEngine;

/// <summary>
/// The held touch moved to pos (screen pixels).
/// </summary>
public class IA_OnePointDrag : InputAction
{
    public Vector2 pos;

    public IA_OnePointDrag(Vector2 pos) : base((int)Actions.ONE_TOUCH_DRAG)
    {
        this.pos = pos;
    }
}
