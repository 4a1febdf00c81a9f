using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game the way the host does: App on a GameObject, frames of 1/30 s, and a person's input.
/// Each driver starts a fresh game with no save files.
/// </summary>
public class GameDriver
{
    public const float Step = 1f / 30f;

    public GameDriver(bool keepSaves = false, int seed = 1)
    {
        if (App.Instance != null)
        {
            foreach (GameObject go in HostInput.SceneRoots())
                UnityEngine.Object.Destroy(go);
            EngineLoop.Tick(Step);
        }
        // Each run of a test draws the same numbers, whatever ran before it.
        UnityEngine.Random.InitState(seed);
        App.Game = null;
        Sandbox.World.instance = null;
        // Frames keep the first one built as their static instance: a fresh game builds new ones.
        foreach (Type type in typeof(GUIFrame).Assembly.GetTypes())
            foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                if (typeof(GUIFrame).IsAssignableFrom(field.FieldType) && !field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, null);
        foreach (string dir in new[] { Application.dataPath + "/../res", Application.persistentDataPath })
            if (!keepSaves && Directory.Exists(dir))
                Directory.Delete(dir, true);
        new GameObject("App").AddComponent<App>();
        RunUntil(() => App.Game != null && App.Game.GameStateMgr.ActiveState is LoginState, 10f);
        Run(Step);
    }

    /// <summary>
    /// A new game in slot 1 through the login screen and role creation, up to the main screen; without
    /// the guide when it is switched off on the role screen.
    /// </summary>
    public GameDriver NewGame(bool guide = true)
    {
        Send("StartGameSlotMsg", 1);
        if (!guide)
            Send("ClickGuideOptionMsg");
        Send("BtnDecidePlayerRoleMsg");
        RunUntil(() => State is BuildState, 10f);
        return this;
    }

    /// <summary>The mode menu, opened from the main screen.</summary>
    public void OpenInstanceEntrance()
    {
        Send("BtnInstanceEntranceMsg");
    }

    public void Run(float seconds)
    {
        for (float t = 0; t < seconds - 0.0001f; t += Step)
            EngineLoop.Tick(Step);
    }

    /// <summary>The active states seen at the end of frames, each change once.</summary>
    public readonly List<string> StatesSeen = new List<string>();
    /// <summary>The frames seen active at the end of a frame while running until a condition.</summary>
    public readonly HashSet<int> FramesSeen = new HashSet<int>();

    public void RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += Step)
        {
            EngineLoop.Tick(Step);
            string state = App.Game?.GameStateMgr.ActiveState?.GetType().Name;
            if (state != null && (StatesSeen.Count == 0 || StatesSeen[StatesSeen.Count - 1] != state))
                StatesSeen.Add(state);
            for (int id = 0; App.Game != null && id < 100; id++)
                if (App.Game.GUIFrameMgr.IsActive(id))
                    FramesSeen.Add(id);
        }
        Assert.True(done(), "not reached in " + seconds + " s");
    }

    public void Send(string name, int value = 0)
    {
        QuickParamMsg msg = new QuickParamMsg(name);
        msg._int = value;
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
        Run(Step);
    }

    public void Click(string path)
    {
        UICamera.Click(Find(path));
        Run(Step);
    }

    public void Type(string path, string text)
    {
        Comp<UIInput>(Find(path)).value = text;
        Run(Step);
    }

    public GameState State => App.Game.GameStateMgr.ActiveState;

    /// <summary>Finds an object by its path from a root object, or below "UI Root", making none.</summary>
    public GameObject Find(string path) => HostInput.Need(path);

    /// <summary>The finger pressed on an object, then lifted there.</summary>
    public void Tap(GameObject go) => HostInput.Tap(go, Run);

    /// <summary>The finger pressed on one object, moved to another and released there.</summary>
    public void Drag(GameObject from, GameObject to) => HostInput.Drag(from, to, Run);

    /// <summary>The texts of the active labels under an object.</summary>
    public List<string> Labels(string path = "UI Root")
    {
        List<string> texts = new List<string>();
        Collect(Find(path).transform, texts);
        return texts;
    }

    static void Collect(Transform t, List<string> texts)
    {
        if (!t.gameObject.activeInHierarchy)
            return;
        UILabel label = Comp<UILabel>(t.gameObject);
        if (label != null && label.enabled)
            texts.Add(label.text);
        foreach (Transform child in t)
            Collect(child, texts);
    }

    /// <summary>Reads a component without the placeholder rule that adds a missing one.</summary>
    public static T Comp<T>(GameObject go) where T : Component => HostInput.Comp<T>(go);
}
