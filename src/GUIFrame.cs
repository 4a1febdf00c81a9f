using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// One screen of the interface. The frame object lives for the whole game (GUIFrameFact builds it)
/// and its message handlers stay registered while it is closed. Its screen, root, is a copy of its
/// prefab under the UI root, carrying the wrapper component the factory names; the copy is made
/// when the frame opens (or when the wrapper is called before that) and destroyed when it closes,
/// so every opening starts from a fresh wrapper.
/// </summary>
public class GUIFrame
{
    public bool isModal;
    public bool haveShowAnimation;
    public bool needBlurScene = true;
    public ENeedResBarType needResBarType = ENeedResBarType.eNotNeed;
    public bool bResBarHasReturnBtn;
    public bool bFadeBeforeActive;
    public bool haveFXAfterShown = true;

    /// <summary>
    /// The frame's copy of its prefab, named "&lt;prefab&gt;(Clone)"; null while the frame is closed.
    /// </summary>
    public GameObject root;

    private int frameId;
    private string prefabPath;
    private Type wrapperType;
    private bool bActive;
    private List<Action> wakingCalls;

    public GUIFrame(int id)
    {
        frameId = id;
    }

    public int ID
    {
        get { return frameId; }
    }

    public bool IsActive
    {
        get { return bActive; }
    }

    /// <summary>
    /// Set by GUIFrameMgr.RegisterFrame: the Resources path of the frame's prefab and the wrapper
    /// class the prefab carries (null for none).
    /// </summary>
    internal void SetPrefab(string path, Type wrapper)
    {
        prefabPath = path;
        wrapperType = wrapper;
    }

    public virtual void Active()
    {
        if (root == null)
        {
            root = CreateRoot();
        }
        // The frame counts as active while its screen wakes, so that a message its wrapper's Awake
        // sends (a first selection) reaches the frame's handlers; the wrapper calls they make wait
        // until the screen is awake, as the wrapper is still setting up its own fields.
        bActive = true;
        wakingCalls = new List<Action>();
        root.SetActive(true);
        List<Action> calls = wakingCalls;
        wakingCalls = null;
        foreach (Action call in calls)
        {
            call();
        }
    }

    public virtual void DeActive()
    {
        bActive = false;
        if (root != null)
        {
            root.SetActive(false);
            Object.Destroy(root);
            root = null;
        }
    }

    /// <summary>
    /// Runs after the frame has been opened by GUIFrameMgr.Active.
    /// </summary>
    public virtual void OnActivated()
    {
    }

    internal virtual void RegisterHandlers(GUIMsgMgr mgr)
    {
    }

    internal virtual void UnRegisterHandlers(GUIMsgMgr mgr)
    {
    }

    /// <summary>
    /// Calls the method of that name, public or not, on every MonoBehaviour of the frame's root,
    /// as Unity's SendMessage does. A method with one parameter gets param, one with none is called
    /// without it. The root is made (inactive) if the frame has not been opened yet.
    /// </summary>
    public void CallWapperFunction(string funcName, object param = null)
    {
        if (wakingCalls != null)
        {
            wakingCalls.Add(() => CallWapperFunction(funcName, param));
            return;
        }
        if (root == null)
        {
            root = CreateRoot();
        }
        foreach (MonoBehaviour behaviour in root.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = FindMethod(behaviour.GetType(), funcName);
            if (method == null)
                continue;
            object[] args = method.GetParameters().Length == 0 ? null : new object[] { param };
            try
            {
                method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    static MethodInfo FindMethod(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name == name && m.GetParameters().Length <= 1)
                    return m;
            }
        }
        return null;
    }

    GameObject CreateRoot()
    {
        GameObject go = (GameObject)Object.Instantiate(Resources.Load(prefabPath));
        go.SetActive(false);
        go.transform.parent = App.Game.GUIFrameMgr.UIRoot;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        if (wrapperType != null)
        {
            go.AddComponent(wrapperType);
        }
        return go;
    }
}
