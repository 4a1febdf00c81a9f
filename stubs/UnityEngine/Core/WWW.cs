// Stand-in for UnityEngine.WWW: fetches a local file (file:// or a plain path), done on the next frame;
// a remote address ends with an error and no bytes.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string m_Url;
        bool m_Done;
        byte[] m_Bytes;
        string m_Error;
        AssetBundle m_Bundle;

        public WWW(string url)
        {
            m_Url = url;
            EngineLoop.AtNextFrame(() =>
            {
                m_Bytes = LocalFiles.Fetch(m_Url, out m_Error);
                m_Done = true;
            });
        }

        public override bool keepWaiting { get { return !m_Done; } }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : 0f; } }
        public string error { get { return m_Error; } }
        public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }
        public string text { get { return m_Bytes == null ? "" : Encoding.UTF8.GetString(m_Bytes); } }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && m_Done && m_Bytes != null) m_Bundle = new AssetBundle(Path.GetFileName(m_Url), m_Bytes);
                return m_Bundle;
            }
        }

        public void Dispose() { }
    }
}
