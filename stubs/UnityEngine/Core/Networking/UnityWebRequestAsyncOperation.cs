// Stand-in for UnityEngine.Networking.UnityWebRequestAsyncOperation: what SendWebRequest returns; yield it to wait.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest m_Request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { m_Request = request; }

        public UnityWebRequest webRequest { get { return m_Request; } }
    }
}
