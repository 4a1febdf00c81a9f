// Stand-in for UnityEngine.AssetBundle: a bundle file fetched from disk. Its assets are art and are not
// written: each comes back as a blank placeholder of the asked type (as Resources does); its main asset is
// the file's content as a TextAsset.
using System;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly TextAsset m_Main;

        internal AssetBundle(string bundleName, byte[] bytes)
        {
            name = bundleName;
            m_Main = new TextAsset(bytes);
            m_Main.name = bundleName;
        }

        public Object mainAsset { get { return m_Main; } }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

        public Object LoadAsset(string name, Type type)
        {
            return Resources.Placeholder(this.name + "/" + name, System.IO.Path.GetFileName(name), type);
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest request = new AssetBundleRequest();
            request.m_Asset = LoadAsset(name, type);
            EngineLoop.AtNextFrame(request.Finish);
            return request;
        }

        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
    }
}
