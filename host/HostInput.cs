// What the host and the tests share: finding an object by its path, and a finger on the screen
// (the engine stand-in's Pointer) that taps and drags objects the way a person does.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class HostInput
{
    const string UIRootName = "UI Root";

    /// <summary>
    /// An object by its path from a scene root, or below the UI root, making none; null when there is
    /// none. "name[n]" picks the n-th (from 0) of same-named siblings; a plain name the last active one.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        List<Transform> roots = new List<Transform>();
        foreach (GameObject root in SceneRoots())
            roots.Add(root.transform);
        Transform t = Pick(roots, parts[0]);
        int i = 1;
        if (t == null)
        {
            t = Pick(roots, UIRootName);
            i = 0;
        }
        for (; i < parts.Length && t != null; i++)
        {
            List<Transform> children = new List<Transform>();
            foreach (Transform child in t)
                children.Add(child);
            t = Pick(children, parts[i]);
        }
        return t == null ? null : t.gameObject;
    }

    public static GameObject Need(string path)
    {
        GameObject go = Find(path);
        if (go == null)
            throw new Exception("no object " + path);
        return go;
    }

    static Transform Pick(List<Transform> siblings, string part)
    {
        int n = -1;
        int open = part.LastIndexOf('[');
        if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out n))
            part = part.Substring(0, open);
        List<Transform> named = siblings.FindAll(s => s.name == part);
        if (n >= 0)
            return n < named.Count ? named[n] : null;
        return named.FindLast(s => s.gameObject.activeInHierarchy) ?? (named.Count > 0 ? named[0] : null);
    }

    public static IEnumerable<GameObject> SceneRoots()
    {
        // The UI root is kept across scene loads, so it sits in the DontDestroyOnLoad scene, as App does.
        List<GameObject> roots = new List<GameObject>();
        if (App.Instance != null)
            roots.AddRange(App.Instance.gameObject.scene.GetRootGameObjects());
        roots.AddRange(UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects());
        return roots;
    }

    /// <summary>Reads a component without the placeholder rule that adds a missing one.</summary>
    public static T Comp<T>(GameObject go) where T : Component
    {
        foreach (Component c in go.GetComponents<Component>())
            if (c is T found)
                return found;
        return null;
    }

    /// <summary>The finger pressed on an object for one frame, then lifted there.</summary>
    public static void Tap(GameObject go, Action<float> run)
    {
        Press(go, run);
        Release(run);
    }

    /// <summary>The finger pressed on one object, moved over a few frames to another, released there.</summary>
    public static void Drag(GameObject from, GameObject to, Action<float> run)
    {
        Vector3 start = Press(from, run);
        Pointer.over = to;
        for (int i = 1; i <= Moves; i++)
        {
            Pointer.position = start + (OnScreen(to) - start) * ((float)i / Moves);
            run(Step);
        }
        Release(run);
    }

    const int Moves = 4;
    const float Step = 1f / 30f;

    static Vector3 Press(GameObject go, Action<float> run)
    {
        Pointer.over = go;
        Pointer.position = OnScreen(go);
        Pointer.pressed = true;
        run(Step);
        return Pointer.position;
    }

    static void Release(Action<float> run)
    {
        Pointer.pressed = false;
        run(Step);
        Pointer.over = null;
    }

    // Where the main camera shows the object.
    static Vector3 OnScreen(GameObject go)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
        return new Vector3(p.x, p.y, 0f);
    }
}
