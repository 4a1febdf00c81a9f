using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers: message-name ids, local ids, colour and time conversions.
/// </summary>
public static class SysUtil
{
    private static Dictionary<string, int> nameIds = new Dictionary<string, int>();
    private static int fakeServerId = 0;

    /// <summary>
    /// Gives each distinct name its own id, the same for every call with that name during the run.
    /// Ids count up from 1, so they fit in a ushort and never collide.
    /// </summary>
    public static int StringToHash(string name)
    {
        int id;
        if (!nameIds.TryGetValue(name, out id))
        {
            id = nameIds.Count + 1;
            nameIds.Add(name, id);
        }
        return id;
    }

    /// <summary>
    /// A local id standing in for one a server would give: seconds since 2017-07-14, or one more
    /// than the last id when that is larger, so ids grow within a run and across runs.
    /// </summary>
    public static int GenFakeServerID()
    {
        int now = (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1500000000L);
        fakeServerId = Math.Max(fakeServerId + 1, now);
        return fakeServerId;
    }

    /// <summary>
    /// h, s and v in 0..1.
    /// </summary>
    public static Color HSV2RGB(float h, float s, float v)
    {
        h = (h - Mathf.Floor(h)) * 6f;
        int sector = Mathf.FloorToInt(h) % 6;
        float f = h - Mathf.Floor(h);
        float p = v * (1f - s);
        float q = v * (1f - s * f);
        float t = v * (1f - s * (1f - f));
        switch (sector)
        {
            case 0: return new Color(v, t, p, 1f);
            case 1: return new Color(q, v, p, 1f);
            case 2: return new Color(p, v, t, 1f);
            case 3: return new Color(p, q, v, 1f);
            case 4: return new Color(t, p, v, 1f);
            default: return new Color(v, p, q, 1f);
        }
    }

    /// <summary>
    /// Milliseconds since 1970 (UTC) to local time.
    /// </summary>
    public static DateTime LongToDateTime(long ms)
    {
        return DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime;
    }

    /// <summary>
    /// Zero-padded to four digits: 2 gives "0002".
    /// </summary>
    public static string GetFourDigitsString(int n)
    {
        return n.ToString("D4");
    }
}
