// Part of the engine stand-in: the scenes. No scene is written, so each one (the first too) is a
// blank placeholder: GameObject.Find of a missing name or path makes it there as a lenient
// placeholder object, except copies ("...(Clone)"), which only code makes (below a copy, the copy's
// Transform.Find answers). Loading a scene destroys what DontDestroyOnLoad did not keep, and
// finishes on the next frame.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneStandIn
    {
        internal readonly string m_Name;

        internal static readonly SceneStandIn DontDestroyScene = new SceneStandIn("DontDestroyOnLoad");
        internal static SceneStandIn Active = new SceneStandIn("Main");

        SceneStandIn(string name) { m_Name = name; }

        // GameObject.Find: an active object by name, or by path "a/b/c" ("/a/b" from a root).
        internal static GameObject Find(string path)
        {
            GameObject found = FindExisting(path);
            if (found != null) return found;
            int clone = path.LastIndexOf("(Clone)");
            if (clone < 0) return Create(path);
            int end = clone + "(Clone)".Length;
            // Below an existing copy, its Transform.Find gives what its prefab held.
            GameObject copy = end < path.Length ? FindExisting(path.Substring(0, end)) : null;
            Transform t = copy != null ? copy.transform.Find(path.Substring(end)) : null;
            return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
        }

        // The object at that path, made in the active scene when missing (Camera.main uses "Main Camera").
        internal static GameObject FindOrCreate(string path)
        {
            return FindExisting(path) ?? Create(path);
        }

        static string[] Parts(string path)
        {
            return path.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        static GameObject FindExisting(string path)
        {
            string[] parts = Parts(path);
            if (parts.Length == 0) return null;
            bool fromRoot = path.StartsWith("/");
            foreach (GameObject go in EngineLoop.Objects)
            {
                if (go.m_Destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && fromRoot && t.parent != null) match = false;
                if (match) return go;
            }
            return null;
        }

        static GameObject Create(string path)
        {
            string[] parts = Parts(path);
            if (parts.Length == 0) return null;
            Transform t = null;
            foreach (GameObject go in EngineLoop.Objects)
            {
                if (go.activeInHierarchy && go.transform.parent == null && go.name == parts[0]) { t = go.transform; break; }
            }
            if (t == null) t = MakeObject(parts[0], null);
            for (int i = 1; i < parts.Length; i++)
            {
                Transform next = null;
                foreach (Transform child in t.m_Children)
                {
                    if (child.name == parts[i] && child.gameObject.activeSelf) { next = child; break; }
                }
                t = next ?? MakeObject(parts[i], t);
            }
            return t.gameObject;
        }

        static Transform MakeObject(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.m_Lenient = true;
            if (name == "Main Camera") go.tag = "MainCamera";
            if (parent != null) go.transform.SetParent(parent, false);
            return go.transform;
        }

        // SceneManager.LoadScene / LoadSceneAsync: done at the start of the next frame.
        internal static void Load(string sceneName, AsyncOperation operation)
        {
            EngineLoop.AtNextFrame(() =>
            {
                if (operation != null && !operation.allowSceneActivation)
                {
                    operation.m_Progress = 0.9f;
                    EngineLoop.AtNextFrame(() => Load(sceneName, operation));
                    return;
                }
                foreach (GameObject go in new List<GameObject>(EngineLoop.Objects))
                {
                    if (!go.m_Destroyed && !go.m_IsAsset && go.transform.parent == null && go.m_Scene != DontDestroyScene)
                        EngineLoop.DestroyNow(go);
                }
                Active = new SceneStandIn(sceneName);
                if (operation != null) operation.Finish();
            });
        }
    }
}
