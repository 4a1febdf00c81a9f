// The host: does Unity's part and no more. It creates the GameObject that carries the game's start
// component (App), runs the frame loop in steps of 1/30 s and feeds it a person's input, one line each:
//   wait <seconds> | click <object path> | send <message name> [int] | call <object path> <method> [argument]
//   type <object path> <text> | screen [object path] | tap <object path> | drag <from path> <to path>
//   add <Component> | gui <button text>
// (in call, type and drag, a path with spaces stands in double quotes; name[n] picks the n-th of same-named siblings)
// With no input it runs a few seconds of frames, prints the screen and ends.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static HostInput;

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
                if (rest.Length == 0)
                    Screen();
                else
                    Print(Need(rest).transform, "", true);
                break;
            case "tap":
                Tap(Need(rest), Run);
                break;
            case "drag":
                string[] d = PathFirst(rest, 2);
                Drag(Need(d[0]), Need(PathFirst(d[1], 1)[0]), Run);
                break;
            case "add":
                // What loading a scene that carries the component does: a scene object with it.
                Type type = typeof(App).Assembly.GetType(rest);
                if (type == null || !type.IsSubclassOf(typeof(MonoBehaviour)))
                    throw new Exception("no component " + rest);
                GameObject.Find(rest).AddComponent(type);
                Run(Step);
                break;
            case "gui":
                GUIEvents.Press(rest);
                Run(Step);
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

    static void Screen()
    {
        Console.WriteLine("state: " + App.Game.GameStateMgr.ActiveState.GetType().Name);
        Print(Need("UI Root").transform, "", false);
        if (GUIEvents.Drawn.Count > 0)
            Console.WriteLine("OnGUI: " + string.Join(" ", GUIEvents.Drawn));
    }

    // An object and its active children with what they show; a closer look (at) adds where each sits.
    static void Print(Transform t, string indent, bool at)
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
        SpriteRenderer renderer = Comp<SpriteRenderer>(t.gameObject);
        if (renderer != null && renderer.enabled && renderer.sprite != null)
            shown += " [" + renderer.sprite.name + "]";
        if (at)
            shown += " @" + t.localPosition + ((t.localScale - Vector3.one).sqrMagnitude < 0.0001f ? "" : " x" + t.localScale);
        Console.WriteLine(indent + t.name + shown);
        foreach (Transform child in t)
            Print(child, indent + "  ", at);
    }
}
