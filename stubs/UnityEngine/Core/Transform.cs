// Stand-in for UnityEngine.Transform: position, rotation and scale of an object and its place in
// the hierarchy (parent, ordered children, Find by path). Enumerating a Transform gives its children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        internal Transform() { }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount { get { return m_Children.Count; } }

        /// <summary>
        /// An index outside 0 to childCount - 1 throws the list's ArgumentOutOfRangeException here,
        /// where Unity throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) { return m_Children[index]; }

        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            for (Transform t = p; t != null; t = t.m_Parent)
            {
                if (t == this) return; // can't parent to its own child
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;

            List<GameObject> subtree = new List<GameObject>();
            CollectSubtree(subtree);
            bool[] before = new bool[subtree.Count];
            for (int i = 0; i < subtree.Count; i++) before[i] = subtree[i].activeInHierarchy;

            SceneStandIn oldScene = gameObject.standInScene;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            else gameObject.m_Scene = oldScene;

            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? new Vector3(1f, 1f, 1f) : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            EngineLoop.ActivationChanged(subtree, before);
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        // This object and all below it, parents first.
        internal void CollectSubtree(List<GameObject> list)
        {
            list.Add(gameObject);
            foreach (Transform child in m_Children) child.CollectSubtree(list);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform child in t.m_Children)
                {
                    if (child.name == part) { next = child; break; }
                }
                // A lenient placeholder makes the missing child, except a copy, which only code makes.
                if (next == null && t.gameObject.m_Lenient && !part.Contains("(Clone)")) next = Placeholders.MakeChild(t, part);
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                if (t == p) return true;
            }
            return false;
        }

        public void DetachChildren()
        {
            foreach (Transform child in m_Children.ToArray()) child.SetParent(null, true);
        }

        /// <summary>
        /// A root object always gives 0 here, where Unity gives its place among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() { return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            // On a root object this does nothing here, while Unity moves it among the scene's root
            // objects.
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            if (index < 0) index = 0;
            if (index > m_Parent.m_Children.Count) index = m_Parent.m_Children.Count;
            m_Parent.m_Children.Insert(index, this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 right { get { return rotation * new Vector3(1f, 0f, 0f); } }
        public Vector3 up { get { return rotation * new Vector3(0f, 1f, 0f); } }
        public Vector3 forward
        {
            get { return rotation * new Vector3(0f, 0f, 1f); }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localRotation * Vector3.Scale(localScale, p) + localPosition;
            return m_Parent == null ? local : m_Parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
            }
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void Translate(Vector3 translation) { position = position + TransformDirection(translation); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
    }
}
