using UnityEngine;

/// <summary>
/// Carries one callback that receives the finished download.
/// </summary>
public class WWWListener
{
    public WWWListener.OnWWWLoaded callback;

    public WWWListener(WWWListener.OnWWWLoaded cb)
    {
        this.callback = cb;
    }

    public delegate void OnWWWLoaded(WWW www);
}
