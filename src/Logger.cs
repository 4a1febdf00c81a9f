/// <summary>
/// The game's log calls, by topic; all go to the Unity console.
/// </summary>
public static class Logger
{
    public static void Log(string msg)
    {
        UnityEngine.Debug.Log(msg);
    }

    /// <summary>
    /// Only this call writes at error level; every other call here writes at the plain log level.
    /// </summary>
    public static void LogError(string msg)
    {
        UnityEngine.Debug.LogError(msg);
    }

    /// <summary>
    /// The coloured calls pass the message through unchanged, with no colour markup or prefix
    /// added.
    /// </summary>
    public static void LogYellow(string msg)
    {
        UnityEngine.Debug.Log(msg);
    }

    public static void LogRed(string msg)
    {
        UnityEngine.Debug.Log(msg);
    }

    public static void LogGreen(string msg)
    {
        UnityEngine.Debug.Log(msg);
    }

    /// <summary>
    /// Topic calls put the bracketed topic before the message, so "hit" shows as "[Battle] hit".
    /// </summary>
    public static void LogBattle(string msg)
    {
        UnityEngine.Debug.Log("[Battle] " + msg);
    }

    public static void LogNewbieGuide(string msg)
    {
        UnityEngine.Debug.Log("[NewbieGuide] " + msg);
    }

    public static void LogCharacter(string msg)
    {
        UnityEngine.Debug.Log("[Character] " + msg);
    }
}
