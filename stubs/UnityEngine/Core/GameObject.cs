// Stand-in for UnityEngine.GameObject: a named node carrying components, with its own
// active flag, layer and tag. Placeholder objects (from a blank prefab or scene) are lenient.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        // A blank placeholder (or a copy or child of one): missing children and components are made on demand.
        internal bool m_Lenient;
        // The game's own script that its code added to the object: once it has started, the object is
        // set up, and asking it for a missing game script answers null, as Unity does (a probe such as
        // a dropped dish's target); the blank prefab still stands for its widgets, renderers and tweens.
        internal MonoBehaviour m_SetUpBy;
        // A prefab asset (from Resources or an AssetBundle): not in any scene, never awake.
        internal bool m_IsAsset;
        // The scene of a root object; children follow their root.
        internal SceneStandIn m_Scene;
        Transform m_Transform;

        /// <summary>
        /// Any int is accepted as a layer in this stub; Unity accepts only layers 0 to 31 and logs
        /// an error otherwise.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, whose tag setter throws for
        /// a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_Scene = SceneStandIn.Active;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineLoop.Register(this);
        }

        internal static GameObject CreateAsset(string name)
        {
            GameObject go = new GameObject(name);
            go.m_IsAsset = true;
            go.m_Lenient = true;
            go.m_Scene = null;
            return go;
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf || m_IsAsset) return false;
                Transform p = m_Transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        internal SceneStandIn standInScene
        {
            get { return m_Transform.root.gameObject.m_Scene; }
        }

        public UnityEngine.SceneManagement.Scene scene
        {
            get { return new UnityEngine.SceneManagement.Scene(standInScene); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            List<GameObject> subtree = new List<GameObject>();
            m_Transform.CollectSubtree(subtree);
            bool[] before = new bool[subtree.Count];
            for (int i = 0; i < subtree.Count; i++) before[i] = subtree[i].activeInHierarchy;
            m_ActiveSelf = value;
            EngineLoop.ActivationChanged(subtree, before);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            Component c = Add(componentType);
            if (!Cloner.IsStandInType(componentType) && c is MonoBehaviour) m_SetUpBy = (MonoBehaviour)c;
            return c;
        }

        // Adds a component without setting the object up: the placeholder rules' own additions.
        internal Component Add(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && t != componentType && GetComponent(t) == null && !t.IsAbstract) Add(t);
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (m_Lenient) Placeholders.FillFields(c);
            EngineLoop.ComponentAdded(c);
            return c;
        }

        // A lenient object adds a missing concrete component when asked for it, until it is set up.
        internal Component GetOrAddLenient(Type type)
        {
            Component c = GetComponent(type);
            if (c == null && m_Lenient && Placeholders.CanAdd(type) && (!IsSetUp || Cloner.IsStandInType(type))) c = Add(type);
            return c;
        }

        bool IsSetUp { get { return m_SetUpBy != null && m_SetUpBy.m_Started; } }

        /// <summary>
        /// Unlike Unity, which returns null, this can add a missing component on a lenient
        /// placeholder, through GetOrAddLenient, until the object is set up.
        /// </summary>
        public T GetComponent<T>() { return (T)(object)GetOrAddLenient(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            CollectComponents(typeof(T), list);
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            CollectComponents(type, list);
            return list.ToArray();
        }

        internal void CollectComponents<T>(Type type, List<T> list)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add((T)(object)c);
            }
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in m_Transform.m_Children)
            {
                c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(typeof(T), includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            CollectInChildren(typeof(T), includeInactive, result);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }

        internal void CollectInChildren<T>(Type type, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !activeInHierarchy) return;
            CollectComponents(type, list);
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                child.gameObject.CollectInChildren(type, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy) t.gameObject.CollectComponents(typeof(T), list);
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Messages.Send(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            List<GameObject> subtree = new List<GameObject>();
            m_Transform.CollectSubtree(subtree);
            bool received = false;
            foreach (GameObject go in subtree)
            {
                if (go.activeInHierarchy && Messages.Send(go, methodName, parameter)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) { return SceneStandIn.Find(name); }
    }
}
