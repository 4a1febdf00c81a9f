// Stand-in for UnityEngine.Object: the base of every engine object. A destroyed object
// compares equal to null (Unity's "fake null"); Destroy takes effect at the end of the frame.
using System;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool m_Destroyed;

        public HideFlags hideFlags;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        internal static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_Destroyed;
        }

        public static implicit operator bool(Object o) { return IsAlive(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = IsAlive(a);
            bool bAlive = IsAlive(b);
            if (!aAlive || !bAlive) return aAlive == bAlive;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            if (ReferenceEquals(this, other)) return true;
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        /// <summary>
        /// allowDestroyingAssets is ignored; Unity refuses to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsAlive(obj)) return;
            EngineLoop.DestroyNow(obj);
        }

        /// <summary>
        /// Unity applies this only to a root object, or a component on one, and logs a warning
        /// otherwise; this stub moves the whole hierarchy's root instead.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go == null) return;
            go.transform.root.gameObject.m_Scene = SceneStandIn.DontDestroyScene;
        }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, false, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone(original, parent, instantiateInWorldSpace, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, true, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, parent, true, true, position, rotation); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, false, default(Vector3), default(Quaternion)); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false, false, default(Vector3), default(Quaternion)); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Clone(original, parent, worldPositionStays, false, default(Vector3), default(Quaternion)); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, true, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, true, true, position, rotation); }
    }
}
