// Stand-in for UnityEngine.Networking.UnityWebRequest: fetches a local file (file:// or a plain path) on
// the next frame; a remote address fails like an unreachable server (isNetworkError, error, no data).
using System;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly string m_Url;
        string m_Error;
        bool m_NetworkError;
        bool m_Done;

        public DownloadHandler downloadHandler = new DownloadHandler();

        UnityWebRequest(string url) { m_Url = url; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }
        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest(uri); }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_Done; } }
        public bool isNetworkError { get { return m_NetworkError; } }
        public bool isHttpError { get { return false; } }
        public string error { get { return m_Error; } }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation(this);
            EngineLoop.AtNextFrame(() =>
            {
                byte[] data = LocalFiles.Fetch(m_Url, out m_Error);
                m_NetworkError = data == null;
                downloadHandler.m_Data = data;
                m_Done = true;
                operation.Finish();
            });
            return operation;
        }

        public void Dispose() { }
    }
}
