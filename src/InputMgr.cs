using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the mouse (one touch) into input actions once a frame: begin when the button goes down,
/// drag while it is held and moves, press while it is held still, release when it goes up.
/// </summary>
public class InputMgr
{
    private InputActionMgr actionMgr = new InputActionMgr();
    private Dictionary<int, KeyCode> keyCodes = new Dictionary<int, KeyCode>();
    private Vector2 lastPos;

    public InputActionMgr ActionMgr
    {
        get { return actionMgr; }
    }

    /// <summary>
    /// Binds a key to a numbered slot.
    /// </summary>
    public void SetKeyCode(int slot, KeyCode key)
    {
        keyCodes[slot] = key;
    }

    public void Update()
    {
        Vector3 mouse = Input.mousePosition;
        Vector2 pos = new Vector2(mouse.x, mouse.y);

        if (Input.GetMouseButtonDown(0))
        {
            actionMgr.SendAction(new IA_OnePointClick(pos));
        }
        else if (Input.GetMouseButton(0))
        {
            if (pos != lastPos)
            {
                actionMgr.SendAction(new IA_OnePointDrag(pos));
            }
            else
            {
                actionMgr.SendAction(new IA_OnePointPress(pos));
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            actionMgr.SendAction(new InputAction((int)InputAction.Actions.ONE_TOUCH_RELEASE));
        }
        lastPos = pos;
    }
}
