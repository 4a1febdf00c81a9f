using System.Collections.Generic;

/// <summary>
/// Delivers GUIMsgs to the handlers registered for the hash of their name. Several handlers may
/// share one id; they run in registration order.
/// </summary>
public class GUIMsgMgr
{
    public delegate void GUIMsgHandler(GUIMsg msg);

    private Dictionary<int, GUIMsgHandler> handlers = new Dictionary<int, GUIMsgHandler>();

    public void RegisterHandler(int id, GUIMsgHandler handler)
    {
        GUIMsgHandler current;
        handlers.TryGetValue(id, out current);
        handlers[id] = current + handler;
    }

    /// <summary>
    /// Removes the last registration equal to the given handler (same method and target).
    /// </summary>
    public void UnRegisterHandler(int id, GUIMsgHandler handler)
    {
        GUIMsgHandler current;
        if (!handlers.TryGetValue(id, out current))
            return;
        current -= handler;
        if (current == null)
            handlers.Remove(id);
        else
            handlers[id] = current;
    }

    /// <summary>
    /// Runs the handlers registered when the message is sent; a handler may send further messages
    /// or change registrations, which take effect from the next send.
    /// </summary>
    public void SendMsg(GUIMsg msg)
    {
        GUIMsgHandler current;
        if (handlers.TryGetValue(msg.id, out current))
        {
            current(msg);
        }
    }
}
