/// <summary>
/// One input event; id is one of Actions.
/// </summary>
public class InputAction
{
    public enum Actions
    {
        ONE_TOUCH_BEGIN,
        ONE_TOUCH_PRESS,
        ONE_TOUCH_DRAG,
        ONE_TOUCH_RELEASE,
        ONE_TOUCH_TAP,
        ONE_TOUCH_FLICK,
        ONE_TOUCH_FIXED_DELTA,
        TWO_TOUCHS_BEGIN,
        TWO_TOUCHS_DRAG,
        TWO_TOUCHS_RELEASE,
        TWO_TOUCHS_SMALL,
        TWO_TOUCHS_BIG,
        SCREEN_RESIZE,
    }

    public int id;

    public InputAction(int id)
    {
        this.id = id;
    }
}
