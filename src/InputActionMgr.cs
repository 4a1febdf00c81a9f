using System.Collections.Generic;

/// <summary>
/// Holds the input listeners in prior order (registration order within the same prior) and hands
/// each action to the active ones.
/// </summary>
public class InputActionMgr
{
    private List<InputActionListener> listeners = new List<InputActionListener>();

    public void RegisterListener(InputActionListener l)
    {
        if (l == null || listeners.Contains(l))
        {
            return;
        }
        int index = listeners.Count;
        while (index > 0 && listeners[index - 1].prior > l.prior)
        {
            index--;
        }
        listeners.Insert(index, l);
    }

    public void UnRegisterListener(InputActionListener l)
    {
        listeners.Remove(l);
    }

    public void SendAction(InputAction action)
    {
        // A callback may register or remove listeners, so the loop runs over a copy.
        foreach (InputActionListener l in listeners.ToArray())
        {
            if (l.active && l.callBack != null)
            {
                l.callBack(action);
            }
        }
    }
}
