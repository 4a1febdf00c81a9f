using UnityEngine;

/// <summary>
/// Two held touches moved to pos0 and pos1 (screen pixels).
/// </summary>
public class IA_TwoPointDrag : InputAction
{
    public Vector2 pos0;
    public Vector2 pos1;

    public IA_TwoPointDrag(Vector2 pos0, Vector2 pos1) : base((int)Actions.TWO_TOUCHS_DRAG)
    {
        this.pos0 = pos0;
        this.pos1 = pos1;
    }
}
