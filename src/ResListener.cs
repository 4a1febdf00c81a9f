/*
 * Holds an optional callback that takes a loaded object and a string, together with that string,
 * which defaults to empty.
 */
using System;
using UnityEngine;

public class ResListener
{
    public ResListener.OnResLoaded callback;
    public string param;

    public ResListener(ResListener.OnResLoaded cb = null, string pa = "")
    {
        this.callback = cb;
        this.param = pa;
    }

    public delegate void OnResLoaded(UnityEngine.Object obj, string param);
}
