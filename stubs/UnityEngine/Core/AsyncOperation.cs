// Stand-in for UnityEngine.AsyncOperation: work that finishes on a later frame (a scene load, a bundle
// asset request); a coroutine yielding it resumes once it is done.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        bool m_Done;
        internal float m_Progress;

        public bool allowSceneActivation = true;

        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : m_Progress; } }

        internal void Finish()
        {
            m_Done = true;
            m_Progress = 1f;
        }
    }
}
