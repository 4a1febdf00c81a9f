// The host: does Unity's part and no more. It creates the GameObject that carries the game's start
// component (App), runs the frame loop in steps of 1/30 s and feeds it a person's input, one line each:
//   wait <seconds> | click <object path> | send <message name> [int] | call <object path> <method> [argument]
//   type <object path> <text> | screen   (in call and type, a path with spaces stands in double quotes)
// With no input it runs a few seconds of frames, prints the screen and ends.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Program
{
    const float Step = 1f / 30f;

    public static void Main()
    {
        new GameObject("App").AddComponent<App>();
        Run(2f);
        bool any = false;
        string line;
        while (Console.IsInputRedirected && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            any = true;
            Console.WriteLine("> " + line);
            try
            {
                Do(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + e.GetBaseException().Message);
            }
        }
        if (!any)
        {
            Run(3f);
            Screen();
        }
    }

    static void Run(float seconds)
    {
        for (float t = 0; t < seconds - 0.0001f; t += Step)
            EngineLoop.Tick(Step);
    }

    static void Do(string line)
    {
        string[] w = line.Split(' ', 2);
        string rest = w.Length > 1 ? w[1].Trim() : "";
        switch (w[0])
        {
            case "wait":
                Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "click":
                UICamera.Click(Need(rest));
                Run(Step);
                break;
            case "send":
                string[] m = rest.Split(' ');
                QuickParamMsg msg = new QuickParamMsg(m[0]);
                if (m.Length > 1)
                    msg._int = int.Parse(m[1]);
                App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
                Run(Step);
                break;
            case "call":
                string[] c = PathFirst(rest, 3);
                Call(Need(c[0]), c[1], c.Length > 2 ? c[2] : null);
                Run(Step);
                break;
            case "type":
                string[] p = PathFirst(rest, 2);
                Comp<UIInput>(Need(p[0])).value = p.Length > 1 ? p[1] : "";
                Run(Step);
                break;
            case "screen":
                Screen();
                break;
            default:
                Console.WriteLine("! unknown: " + w[0]);
                break;
        }
    }

    // Splits off the object path first; a path with spaces stands in double quotes.
    static string[] PathFirst(string rest, int count)
    {
        if (!rest.StartsWith("\""))
            return rest.Split(' ', count);
        int end = rest.IndexOf('"', 1);
        List<string> parts = new List<string> { rest.Substring(1, end - 1) };
        string after = rest.Substring(end + 1).Trim();
        if (after.Length > 0)
            parts.AddRange(after.Split(' ', count - 1));
        return parts.ToArray();
    }

    // Finds an object by its path under the UI root, or from a root object, without making any.
    static GameObject Need(string path)
    {
        GameObject go = Find(path);
        if (go == null)
            throw new Exception("no object " + path);
        return go;
    }

    static GameObject Find(string path)
    {
        foreach (GameObject root in SceneRoots())
        {
            Transform t = Walk(root.transform, path);
            if (t == null && root.name == UIRootName)
                t = Walk(root.transform, UIRootName + "/" + path);
            if (t != null)
                return t.gameObject;
        }
        return null;
    }

    static Transform Walk(Transform root, string path)
    {
        string[] parts = path.Split('/');
        if (parts[0] != root.name)
            return null;
        Transform t = root;
        for (int i = 1; i < parts.Length && t != null; i++)
        {
            Transform next = null;
            foreach (Transform child in t)
                if (child.name == parts[i] && (next == null || child.gameObject.activeInHierarchy))
                    next = child;
            t = next;
        }
        return t;
    }

    const string UIRootName = "UI Root";

    static IEnumerable<GameObject> SceneRoots()
    {
        // The UI root is kept across scene loads, so it sits in the DontDestroyOnLoad scene, as App does.
        List<GameObject> roots = new List<GameObject>(App.Instance.gameObject.scene.GetRootGameObjects());
        roots.AddRange(UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects());
        return roots;
    }

    static void Call(GameObject go, string method, string arg)
    {
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            foreach (MethodInfo mi in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (mi.Name != method || mi.GetParameters().Length != (arg == null ? 0 : 1))
                    continue;
                object[] args = arg == null ? null : new object[] { Convert.ChangeType(arg, mi.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
                mi.Invoke(mb, args);
                return;
            }
        throw new Exception("no method " + method + " on " + go.name);
    }

    // Reads a component without the placeholder rule that adds a missing one.
    static T Comp<T>(GameObject go) where T : Component
    {
        foreach (Component c in go.GetComponents<Component>())
            if (c is T found)
                return found;
        return null;
    }

    static void Screen()
    {
        Console.WriteLine("state: " + App.Game.GameStateMgr.ActiveState.GetType().Name);
        foreach (GameObject root in SceneRoots())
            if (root.name == UIRootName)
                Print(root.transform, "");
    }

    static void Print(Transform t, string indent)
    {
        if (!t.gameObject.activeInHierarchy)
            return;
        string shown = "";
        UILabel label = Comp<UILabel>(t.gameObject);
        if (label != null && label.enabled)
            shown += " \"" + label.text + "\"";
        UISprite sprite = Comp<UISprite>(t.gameObject);
        if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
            shown += " [" + sprite.spriteName + "]";
        UIInput input = Comp<UIInput>(t.gameObject);
        if (input != null)
            shown += " <" + input.value + ">";
        UIProgressBar bar = Comp<UIProgressBar>(t.gameObject);
        if (bar != null)
            shown += " (" + bar.value.ToString("0.##") + ")";
        UIToggle toggle = Comp<UIToggle>(t.gameObject);
        if (toggle != null)
            shown += toggle.value ? " (on)" : " (off)";
        Console.WriteLine(indent + t.name + shown);
        foreach (Transform child in t)
            Print(child, indent + "  ");
    }
}
