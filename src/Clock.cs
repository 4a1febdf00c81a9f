using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game clock ticked by App once a frame: one-shot timers, the time since start (or since the last
/// reset) in seconds, and the frame's wall time in milliseconds since 1970.
/// </summary>
public class Clock
{
    public delegate void TimeOverHandle();

    private class Timer
    {
        public float timeLeft;
        public TimeOverHandle callback;
    }

    private List<Timer> timers = new List<Timer>();
    private float timeSinceStart = 0f;
    private long frameTime;

    public Clock()
    {
        frameTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    /// <summary>
    /// Calls cb once, after sec seconds of frame time.
    /// </summary>
    public void SetTimer(float sec, TimeOverHandle cb)
    {
        Timer t = new Timer();
        t.timeLeft = sec;
        t.callback = cb;
        timers.Add(t);
    }

    public float TimeSinceStart
    {
        get { return timeSinceStart; }
    }

    public void ResetTimeSinceStart()
    {
        timeSinceStart = 0f;
    }

    /// <summary>
    /// Wall time of the current frame, in milliseconds since 1970 (UTC).
    /// </summary>
    public long FrameTime
    {
        get { return frameTime; }
    }

    public long GetNextMinute()
    {
        return (frameTime / 60000L + 1) * 60000L;
    }

    public long GetTimeUtilNextMinute()
    {
        return GetNextMinute() - frameTime;
    }

    public long GetNextHour()
    {
        return (frameTime / 3600000L + 1) * 3600000L;
    }

    public long GetTimeUtilNextHour()
    {
        return GetNextHour() - frameTime;
    }

    public void Update()
    {
        float dt = Time.deltaTime;
        frameTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        timeSinceStart += dt;

        if (timers.Count == 0)
        {
            return;
        }
        // Callbacks may set new timers, so the due ones are taken out before any is called.
        List<Timer> due = new List<Timer>();
        for (int i = timers.Count - 1; i >= 0; i--)
        {
            timers[i].timeLeft -= dt;
            if (timers[i].timeLeft <= 0f)
            {
                due.Insert(0, timers[i]);
                timers.RemoveAt(i);
            }
        }
        foreach (Timer t in due)
        {
            if (t.callback != null)
            {
                t.callback();
            }
        }
    }
}
