// Stand-in for UnityEngine.SceneManagement.Scene: a loaded scene (or the DontDestroyOnLoad one),
// known by its name, with its root objects.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly SceneStandIn m_Scene;

        internal Scene(SceneStandIn scene) { m_Scene = scene; }

        public string name { get { return m_Scene == null ? null : m_Scene.m_Name; } }

        public bool IsValid() { return m_Scene != null; }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in EngineLoop.Objects)
            {
                if (!go.m_Destroyed && !go.m_IsAsset && go.transform.parent == null && go.m_Scene == m_Scene && m_Scene != null) roots.Add(go);
            }
            return roots.ToArray();
        }
    }
}
