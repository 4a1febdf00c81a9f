// Stand-in for UnityEngine.AssetBundleRequest: AssetBundle.LoadAssetAsync; the asset is there on the next frame.
namespace UnityEngine
{
    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset { get { return isDone ? m_Asset : null; } }
    }
}
