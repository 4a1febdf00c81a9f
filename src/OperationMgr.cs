/*
 * Base for touch-input managers: subclasses create and register the listener, handle actions in
 * CaptureInputAction and unregister in Release. The base methods do nothing.
 */
using UnityEngine;

public abstract class OperationMgr
{
    protected InputActionListener listener;

    public InputActionListener IA_Listener
    {
        get
        {
            return listener;
        }
    }

    protected OperationMgr()
    {
    }

    protected virtual void CaptureInputAction(InputAction action)
    {
    }

    public virtual void Release()
    {
    }

    public virtual void Update()
    {
    }
}
