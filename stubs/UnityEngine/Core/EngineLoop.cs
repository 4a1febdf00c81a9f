// EngineLoop is the stand-in's own class, not Unity's: Unity runs frames by itself, here the host and
// the tests run them with EngineLoop.Tick(seconds). One Tick is one frame: finished loads, Start, the
// pointer's OnMouse* messages, Update, rigidbodies' moves, Invoke, coroutines, LateUpdate, OnGUI,
// end-of-frame coroutines, then the frame's Destroy calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // Live objects and scripts in creation order (destroyed ones are dropped after each frame).
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static List<Action> s_NextFrame = new List<Action>();

        public static void Tick(float seconds)
        {
            Time.Advance(seconds);

            List<Action> due = s_NextFrame;
            s_NextFrame = new List<Action>();
            foreach (Action a in due) Guard(a);

            RunStarts();
            Pointer.SendMessages();
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.isActiveAndEnabled) Messages.CallMessage(mb, "Update");
            }
            // Rigidbodies move once per frame by the frame's deltaTime, after Update, and no
            // FixedUpdate is sent; Unity steps physics at a fixed timestep, zero or more times per
            // frame before Update.
            Rigidbody.Move(Time.deltaTime);
            Invokes.Run();
            Coroutines.Run(false);
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.isActiveAndEnabled) Messages.CallMessage(mb, "LateUpdate");
            }
            GUIEvents.Pass(s_Behaviours.ToArray());
            Coroutines.Run(true);
            RunDestroys();
            Pointer.EndFrame();

            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        // Work that finishes on the next frame (file reads, scene loads), run at its start.
        internal static void AtNextFrame(Action a) { s_NextFrame.Add(a); }

        internal static List<GameObject> Objects { get { return s_Objects; } }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started || !mb.m_Awoken || !mb.isActiveAndEnabled) continue;
                    mb.m_Started = true;
                    any = true;
                    IEnumerator routine = Messages.CallMessage(mb, "Start") as IEnumerator;
                    if (routine != null) mb.StartCoroutine(routine);
                }
            }
        }

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) s_Behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) Wake(c);
        }

        // Awake then OnEnable, as when an object becomes active.
        static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (mb != null) Messages.CallMessage(mb, "Awake");
            }
            if (mb != null && mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                Messages.CallMessage(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            Messages.CallMessage(mb, "OnDisable");
        }

        // Objects of a subtree whose activeInHierarchy changed get Awake/OnEnable or OnDisable.
        internal static void ActivationChanged(List<GameObject> subtree, bool[] before)
        {
            for (int i = 0; i < subtree.Count; i++)
            {
                GameObject go = subtree[i];
                bool now = go.activeInHierarchy;
                if (now == before[i]) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed) continue;
                    if (now) Wake(c);
                    else if (c is MonoBehaviour)
                    {
                        Disable((MonoBehaviour)c);
                        Coroutines.StopAll((MonoBehaviour)c);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.m_Awoken || mb.m_Destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.m_Enabled) Wake(mb);
            else Disable(mb);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        // Destroys what is due; what OnDestroy destroys in turn goes in the same pass.
        static void RunDestroys()
        {
            while (s_Destroys.Exists(entry => entry.Value <= Time.time))
            {
                List<KeyValuePair<Object, float>> pending = new List<KeyValuePair<Object, float>>(s_Destroys);
                s_Destroys.Clear();
                foreach (KeyValuePair<Object, float> entry in pending)
                {
                    if (entry.Value <= Time.time) DestroyNow(entry.Key);
                    else s_Destroys.Add(entry);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            // Destroying a Transform here destroys its whole GameObject; Unity refuses to destroy
            // a Transform and logs an error instead.
            if (go == null && obj is Transform) go = ((Transform)obj).gameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                EndComponent(c);
                c.m_Destroyed = true;
                if (c.gameObject != null) c.gameObject.m_Components.Remove(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> subtree = new List<GameObject>();
            go.transform.CollectSubtree(subtree);
            foreach (GameObject g in subtree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c is MonoBehaviour) Disable((MonoBehaviour)c);
                }
            }
            foreach (GameObject g in subtree)
            {
                foreach (Component c in g.m_Components.ToArray()) EndComponent(c);
            }
            foreach (GameObject g in subtree)
            {
                foreach (Component c in g.m_Components) c.m_Destroyed = true;
                g.m_Destroyed = true;
            }
            Transform t = go.transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            t.m_Parent = null;
        }

        static void EndComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_Destroyed) return;
            Disable(mb);
            Coroutines.StopAll(mb);
            Invokes.Cancel(mb, null);
            if (mb.m_Awoken) Messages.CallMessage(mb, "OnDestroy");
        }

        // Every live script, for messages sent to all (OnApplicationQuit).
        internal static MonoBehaviour[] Behaviours() { return s_Behaviours.FindAll(mb => !mb.m_Destroyed).ToArray(); }
    }
}
