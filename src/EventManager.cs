/*
 * Routes named events to delegates registered under the same name. HandleEvent runs them at once,
 * while SendEvent queues them for Update. Update drains the immediate queue, then counts down
 * delayed events by frame time and moves expired ones into that queue. AutoRun events carry their
 * own callback, and the constructor registers a handler that runs it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AutoRunEvent : GameEvent
{
    public static readonly string Name = "AutoRun";
    public delegate void HandlerDelegate();
    public HandlerDelegate Handler;
    public AutoRunEvent(HandlerDelegate Handler) : base(Name)
    {
        this.Handler = Handler;
    }
}

public abstract class GameEvent
{
    /// <summary>
    /// Seconds still to wait; Update lowers this value on the queued event object itself.
    /// </summary>
    public float delay;
    private string name;
    public string Name
    {
        get { return name; }
    }
    public GameEvent(string name)
    {
        this.name = name;
    }

}

public class EventMgr
{
    Queue<GameEvent> events = new Queue<GameEvent>();
    CompactArray<GameEvent> delayedEvents = new CompactArray<GameEvent>();

    public delegate void EventHandler(GameEvent e);
    Dictionary<string, EventHandler> handlerDic = new Dictionary<string, EventHandler>();

    public EventMgr()
    {
        RegisterHandler(AutoRunEvent.Name, e =>
        {
            (e as AutoRunEvent).Handler.Invoke();
        });



    }

    public void Shutdown()
    {
        events.Clear();
        handlerDic.Clear();
    }

    public void RegisterHandler(string name, EventHandler handler)
    {
        if(string.IsNullOrEmpty(name) || handler == null)
        {
            return;
        }

        if(!handlerDic.ContainsKey(name))
        {
            handlerDic.Add(name, null);
        }

        // A new name starts at null, and null plus a delegate yields that delegate, so later calls
        // build a multicast chain invoked in registration order.
        handlerDic[name] = (handlerDic[name] + handler);
    }

    public void UnRegisterHandler(string name, EventHandler handler)
    {
        if (string.IsNullOrEmpty(name) || handler == null)
        {
            return;
        }

        if (!handlerDic.ContainsKey(name))
        {
            return;
        }

        handlerDic[name] = (handlerDic[name] - handler);

        // Removing the last handler leaves null, and dropping the key makes SendEvent and
        // HandleEvent ignore that name.
        if(handlerDic[name] == null)
        {
            handlerDic.Remove(name);
        }

    }

    public bool IsEventExist(GameEvent e)
    {
        return handlerDic.ContainsKey(e.Name);
    }

    public void SendEvent(GameEvent e)
    {
        // An event whose name has no handler at send time is dropped, not held until a handler
        // registers.
        if (e!=null && handlerDic.ContainsKey(e.Name))
        {
            if (e.delay > 0)
            {
                delayedEvents.Add(e);
            }
            else
            {
                events.Enqueue(e);
            }
        }
    }

    public void HandleEvent(GameEvent e)
    {
        if(e!=null && handlerDic.ContainsKey(e.Name))
        {
            handlerDic[e.Name](e);
        }
    }

    public void Update()
    {
        // Handlers that send zero-delay events add to this same queue, so those run before Update
        // returns.
        while (events.Count != 0)
        {
            GameEvent e = events.Dequeue();
            
            HandleEvent(e);
        }

        if (delayedEvents.Count > 0)
        {
            int count = delayedEvents.Count;
            for (int i = 0; i < count; i++)
            {
                GameEvent e = delayedEvents.Get(i);
                // Example: delay 0.5 with 0.2-second frames becomes 0.3, then 0.1, then -0.1, when
                // it is queued and runs on the following Update.
                e.delay -= Time.deltaTime;
                if (e.delay <= 0)
                {
                    events.Enqueue(e);
                    // Clearing the slot instead of removing it keeps later indices stable during
                    // the loop; Compact is called once afterwards.
                    delayedEvents.SetNull(i);
                }
            }

            delayedEvents.Compact();
        }
    }

}

public class NorGameEvent : GameEvent
{
    public NorGameEvent(string name) : base(name) { }
}

public class StringGameEvent : GameEvent
{
    public string Param;
    public StringGameEvent(string name, string param) : base(name) { Param = param; }
}
