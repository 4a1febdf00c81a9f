using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Keeps every frame by id, opens and closes them, and owns the message manager and the guided
/// tour manager. Frames are shown under the "UI Root" object, which is kept across scene loads.
/// </summary>
public class GUIFrameMgr
{
    public const string UIRootName = "UI Root";

    /// <summary>
    /// Seconds the show animation takes: the root grows from ShowAnimStartScale to full size.
    /// </summary>
    const float ShowAnimTime = 0.2f;
    const float ShowAnimStartScale = 0.8f;

    private GUIMsgMgr guiMsgMgr = new GUIMsgMgr();
    private AccwizMgr accwizMgr = new AccwizMgr();
    private Dictionary<int, GUIFrame> frames = new Dictionary<int, GUIFrame>();
    /// <summary>
    /// Open frames in the order they were opened.
    /// </summary>
    private List<GUIFrame> activeFrames = new List<GUIFrame>();
    private List<int> storedFrames = new List<int>();
    /// <summary>
    /// Frames playing their show animation, with the time played so far.
    /// </summary>
    private Dictionary<GUIFrame, float> showingFrames = new Dictionary<GUIFrame, float>();
    private GameObject uiRoot;

    public GUIMsgMgr GUIMsgMgr
    {
        get { return guiMsgMgr; }
    }

    public AccwizMgr AccwizMgr
    {
        get { return accwizMgr; }
    }

    /// <summary>
    /// The scene's "UI Root", made to survive scene loads the first time it is asked for.
    /// </summary>
    public Transform UIRoot
    {
        get
        {
            if (uiRoot == null)
            {
                uiRoot = GameObject.Find(UIRootName);
                if (uiRoot == null)
                {
                    uiRoot = new GameObject(UIRootName);
                }
                Object.DontDestroyOnLoad(uiRoot);
            }
            return uiRoot.transform;
        }
    }

    public void Start()
    {
        Transform rootTran = UIRoot;
    }

    public void Update()
    {
        if (showingFrames.Count == 0)
            return;
        foreach (GUIFrame frame in new List<GUIFrame>(showingFrames.Keys))
        {
            float time = Mathf.Min(showingFrames[frame] + Time.deltaTime, ShowAnimTime);
            float scale = ShowAnimStartScale + (1f - ShowAnimStartScale) * time / ShowAnimTime;
            frame.root.transform.localScale = new Vector3(scale, scale, scale);
            if (time < ShowAnimTime)
            {
                showingFrames[frame] = time;
            }
            else
            {
                showingFrames.Remove(frame);
                frame.CallWapperFunction("OnFrameShowAnimCompleted");
            }
        }
    }

    public void Shutdown()
    {
        foreach (GUIFrame frame in frames.Values)
        {
            frame.UnRegisterHandlers(guiMsgMgr);
        }
        frames.Clear();
        activeFrames.Clear();
        storedFrames.Clear();
        showingFrames.Clear();
    }

    /// <summary>
    /// Adds a frame built by GUIFrameFact, with the Resources path of its prefab and the wrapper
    /// class the prefab carries, and registers its message handlers.
    /// </summary>
    public void RegisterFrame(GUIFrame frame, string prefabPath, Type wrapperType)
    {
        GUIFrame old;
        if (frames.TryGetValue(frame.ID, out old))
        {
            old.UnRegisterHandlers(guiMsgMgr);
        }
        frame.SetPrefab(prefabPath, wrapperType);
        frames[frame.ID] = frame;
        frame.RegisterHandlers(guiMsgMgr);
    }

    public GUIFrame GetFrame(int id)
    {
        GUIFrame frame;
        frames.TryGetValue(id, out frame);
        return frame;
    }

    public bool IsActive(int id)
    {
        GUIFrame frame = GetFrame(id);
        return frame != null && frame.IsActive;
    }

    /// <summary>
    /// Opens the frame (or runs its Active again if it is open), then calls its OnActivated. A
    /// newly opened frame gets its ResBar and starts its show animation if it asks for them.
    /// </summary>
    public void Active(int id)
    {
        GUIFrame frame = GetFrame(id);
        if (frame == null)
        {
            Logger.LogError("GUIFrameMgr.Active: no frame built for id " + id);
            return;
        }
        bool wasActive = frame.IsActive;
        activeFrames.Remove(frame);
        activeFrames.Add(frame);
        frame.Active();
        if (!wasActive)
        {
            if (frame.needResBarType == ENeedResBarType.eNeed)
            {
                AddResBar(frame);
            }
            if (frame.haveShowAnimation)
            {
                frame.root.transform.localScale = new Vector3(ShowAnimStartScale, ShowAnimStartScale, ShowAnimStartScale);
                showingFrames[frame] = 0f;
            }
        }
        frame.OnActivated();
    }

    /// <summary>
    /// Closes the frame if it is open. The second argument is accepted as the callers pass it;
    /// what it selected is not known and closing does not depend on it.
    /// </summary>
    public void DeActive(int id, bool b = true)
    {
        GUIFrame frame = GetFrame(id);
        if (frame == null || !frame.IsActive)
            return;
        activeFrames.Remove(frame);
        showingFrames.Remove(frame);
        frame.DeActive();
    }

    /// <summary>
    /// Darkens the screen with the circle clip transition.
    /// </summary>
    public void FadeInDarkScreen()
    {
        CircleScreenClipFrame.Instance.StartAnim(true);
    }

    /// <summary>
    /// Remembers which frames are open, for AcitveRestore.
    /// </summary>
    public void StoreFrame()
    {
        storedFrames.Clear();
        foreach (GUIFrame frame in activeFrames)
        {
            storedFrames.Add(frame.ID);
        }
    }

    /// <summary>
    /// Reopens the frames remembered by StoreFrame that have been closed since, and forgets them.
    /// Returns false when nothing was stored.
    /// </summary>
    public bool AcitveRestore()
    {
        if (storedFrames.Count == 0)
            return false;
        List<int> ids = new List<int>(storedFrames);
        storedFrames.Clear();
        foreach (int id in ids)
        {
            if (!IsActive(id))
            {
                Active(id);
            }
        }
        return true;
    }

    /// <summary>
    /// Puts a copy of the ResBar prefab under the frame's "TopArea". Its return button
    /// (bar_bg/returnBtn) sends "CloseUIMsg" and shows only if the frame asks for it.
    /// </summary>
    void AddResBar(GUIFrame frame)
    {
        GameObject go = (GameObject)Object.Instantiate(GuiAssetRegister.ResBarPrefab);
        go.transform.parent = frame.root.transform.Find("TopArea");
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        ResBar bar = go.AddComponent<ResBar>();
        bar.bReturnBtnVisible = frame.bResBarHasReturnBtn;
        bar.returnBtnGO = go.transform.Find("bar_bg/returnBtn").gameObject;
        bar.returnBtnGO.AddComponent<QuickMsgItem>().msgname = "CloseUIMsg";
    }
}
