// Stand-in for UnityEngine.Networking.UnityWebRequest: fetches a local file (file:// or a plain path) on
// the next frame; an http address on this machine (127.0.0.1, localhost) is really asked, with a POST's
// form url-encoded; any other remote address fails like an unreachable server (isNetworkError, error, no data).
using System;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly string m_Url;
        readonly WWWForm m_Form;
        string m_Error;
        bool m_NetworkError;
        bool m_Done;

        public DownloadHandler downloadHandler = new DownloadHandler();

        UnityWebRequest(string url, WWWForm form = null) { m_Url = url; m_Form = form; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }
        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest(uri, formData); }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_Done; } }
        public bool isNetworkError { get { return m_NetworkError; } }
        /// <summary>
        /// Fixed at false, unlike Unity, which sets isHttpError for status codes of 400 and above;
        /// here a loopback reply's body is kept whatever its status.
        /// </summary>
        public bool isHttpError { get { return false; } }
        public string error { get { return m_Error; } }

        /// <summary>
        /// Unlike Unity, which throws when a request is sent a second time, this has no check and
        /// schedules another fetch.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation(this);
            EngineLoop.AtNextFrame(() =>
            {
                byte[] data = IsLoopback(m_Url) ? Ask() : LocalFiles.Fetch(m_Url, out m_Error);
                m_NetworkError = data == null;
                downloadHandler.m_Data = data;
                m_Done = true;
                operation.Finish();
            });
            return operation;
        }

        static bool IsLoopback(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && uri.Scheme == "http" && uri.IsLoopback;
        }

        byte[] Ask()
        {
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                {
                    // These calls wait on .Result, so the frame stops for up to the five-second
                    // timeout, unlike Unity's request, which runs in the background.
                    HttpResponseMessage response = m_Form == null ? client.GetAsync(m_Url).Result
                        : client.PostAsync(m_Url, new FormUrlEncodedContent(m_Form.m_Fields)).Result;
                    return response.Content.ReadAsByteArrayAsync().Result;
                }
            }
            catch (Exception e)
            {
                m_Error = e.GetBaseException().Message;
                return null;
            }
        }

        /// <summary>
        /// Empty body: frees nothing, and a fetch already scheduled by SendWebRequest still runs
        /// after it.
        /// </summary>
        public void Dispose() { }
    }
}
