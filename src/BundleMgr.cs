/*
 * Serves assets from bundle files under ResMgr.LocalBundlePath to BundleListener requests, caching
 * each loaded asset by resource name. A listener with loadAsync off waits for the bundle download
 * and is answered by a synchronous LoadAsset in Update. Every other listener goes into a
 * RequestQueue for its queueId, which loads one asset at a time with LoadAssetAsync in priority
 * order. Update must run every frame: it finishes downloads, advances the queues, and once nothing
 * is waiting it unloads the bundles but keeps their loaded assets.
 */
using System.Collections.Generic;
using UnityEngine;

public class BundleMgr
{
    /// <summary>
    /// Asset cache shared with RequestQueue. Entries outlive their bundles because Update unloads
    /// bundles with Unload(false).
    /// </summary>
    private Dictionary<string, UnityEngine.Object> bundleAssets = new Dictionary<string, UnityEngine.Object>();
    private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
    private List<int> queueRmList = new List<int>();
    private Dictionary<int, BundleMgr.RequestQueue> queues = new Dictionary<int, BundleMgr.RequestQueue>();
    private List<string> rmList = new List<string>();
    private Dictionary<string, List<BundleListener>> syncListeners = new Dictionary<string, List<BundleListener>>();
    /// <summary>
    /// Downloads in flight, keyed by file URL. Both the sync path and RequestQueue check this map
    /// before adding, so at most one download per URL runs at a time.
    /// </summary>
    private Dictionary<string, WWW> WWWs = new Dictionary<string, WWW>();

    /// <summary>
    /// Drops pending listeners without calling them back. Then it unloads every bundle with
    /// Unload(true) and destroys every cached asset, including objects already handed out.
    /// </summary>
    public void Clear()
    {
        this.syncListeners.Clear();
        foreach (BundleMgr.RequestQueue queue in this.queues.Values)
        {
            queue.Clear();
        }
        this.queues.Clear();
        foreach (WWW www in this.WWWs.Values)
        {
            if (www.isDone)
            {
                www.assetBundle.Unload(true);
            }
            www.Dispose();
        }
        this.WWWs.Clear();
        foreach (AssetBundle bundle in this.bundles.Values)
        {
            bundle.Unload(true);
        }
        this.bundles.Clear();
        foreach (UnityEngine.Object obj2 in this.bundleAssets.Values)
        {
            UnityEngine.Object.DestroyImmediate(obj2, true);
        }
        this.bundleAssets.Clear();
    }

    public void GetBundle(string bundleName, BundleListener listener)
    {
        if (string.IsNullOrEmpty(bundleName))
        {
            UnityEngine.Debug.LogWarning("FilePath is null");
        }
        else if (listener == null)
        {
            UnityEngine.Debug.LogWarning("listener is null: ");
        }
        else
        {
            string resName = listener.resName;
            // A cached asset is delivered at once, inside this call, for both sync and async
            // listeners.
            if (this.bundleAssets.ContainsKey(resName))
            {
                listener.callback(resName, this.bundleAssets[resName]);
            }
            else
            {
                listener.BundleName = bundleName;
                if (!listener.loadAsync)
                {
                    string filePath = listener.FilePath;
                    // The bundle is not loaded yet. Start its download if none is running, and
                    // park the listener until Update sees the download finish.
                    if (!this.bundles.ContainsKey(filePath))
                    {
                        if (!this.WWWs.ContainsKey(filePath))
                        {
                            this.WWWs.Add(filePath, listener.NewWWW());
                        }
                        List<BundleListener> list;
                        this.syncListeners.TryGetValue(filePath, out list);
                        if (list == null)
                        {
                            list = new List<BundleListener>();
                            this.syncListeners.Add(filePath, list);
                        }
                        list.Add(listener);
                    }
                    else
                    {
                        UnityEngine.Object obj2 = this.bundles[filePath].LoadAsset(resName);
                        this.bundleAssets.Add(resName, obj2);
                        listener.callback(resName, obj2);
                    }
                }
                else
                {
                    BundleMgr.RequestQueue queue;
                    this.queues.TryGetValue(listener.queueId, out queue);
                    if (queue == null)
                    {
                        queue = new BundleMgr.RequestQueue(this, listener.queueId);
                        this.queues.Add(queue.id, queue);
                    }
                    queue.Add(listener);
                }
            }
        }
    }

    /// <summary>
    /// The name is lowercased before lookup, so only assets stored under a lowercase resource name
    /// are found.
    /// </summary>
    public UnityEngine.Object TryGetAsset(string resName)
    {
        resName = resName.ToLower();
        if (this.bundleAssets.ContainsKey(resName))
        {
            return this.bundleAssets[resName];
        }
        return null;
    }

    public void Update()
    {
        if (this.WWWs.Count > 0)
        {
            this.rmList.Clear();
            // Removals are collected in rmList and applied after the loop, because a Dictionary
            // cannot change while it is being enumerated. queueRmList does the same for queues.
            foreach (WWW www in this.WWWs.Values)
            {
                if (!string.IsNullOrEmpty(www.error))
                {
                    UnityEngine.Debug.LogError("www error when load: " + www.url + ":" + www.error);
                    this.rmList.Add(www.url);
                    www.Dispose();
                }
                else if (www.isDone)
                {
                    string url = www.url;
                    AssetBundle item = www.assetBundle;
                    this.bundles.Add(url, item);
                    if (this.syncListeners.ContainsKey(url))
                    {
                        foreach (BundleListener listener in this.syncListeners[url])
                        {
                            UnityEngine.Object obj3;
                            string resName = listener.resName;
                            // If another listener already loaded this asset, the cached object is
                            // reused instead of being loaded again.
                            this.bundleAssets.TryGetValue(resName, out obj3);
                            if (obj3 == null)
                            {
                                obj3 = item.LoadAsset(resName);
                                this.bundleAssets.Add(resName, obj3);
                            }
                            listener.callback(resName, obj3);
                        }
                        // Sync listeners for this URL are called once and then removed. Queued
                        // listeners are not called here; RequestQueue.Update handles them.
                        this.syncListeners.Remove(url);
                    }
                    this.rmList.Add(url);
                    www.Dispose();
                }
            }
            if (this.rmList.Count > 0)
            {
                foreach (string str2 in this.rmList)
                {
                    this.WWWs.Remove(str2);
                }
            }
        }
        if (this.queues.Count > 0)
        {
            this.queueRmList.Clear();
            foreach (KeyValuePair<int, BundleMgr.RequestQueue> pair in this.queues)
            {
                if (pair.Value.Update())
                {
                    this.queueRmList.Add(pair.Key);
                }
            }
            if (this.queueRmList.Count > 0)
            {
                foreach (int num in this.queueRmList)
                {
                    this.queues.Remove(num);
                }
            }
        }
        else if ((this.syncListeners.Count == 0) && (this.bundles.Count > 0))
        {
            // Runs only on a frame that begins with no queues and no waiting sync listeners.
            // Unload(false) frees the bundle data but keeps assets already loaded, so a later
            // request for a new asset downloads the bundle again.
            foreach (AssetBundle bundle in this.bundles.Values)
            {
                bundle.Unload(false);
            }
            this.bundles.Clear();
        }
    }

    /// <summary>
    /// Orders the async requests for one queueId and keeps at most one LoadAssetAsync running. The
    /// listener at the front is the one being served.
    /// </summary>
    private class RequestQueue
    {
        private LinkedList<BundleListener> listeners = new LinkedList<BundleListener>();
        private BundleMgr mgr;
        public int id;
        private AssetBundleRequest request;

        public RequestQueue(BundleMgr mgr, int id)
        {
            this.mgr = mgr;
            this.id = id;
        }

        /// <summary>
        /// Walks back from the tail and inserts after the nearest listener whose priority is at
        /// least the new one. Higher priorities therefore sit nearer the front, and equal ones keep
        /// arrival order. While a load is running, the front node is never passed. Example:
        /// priorities [5, 3, 1] plus a new 4 gives [5, 4, 3, 1].
        /// </summary>
        public void Add(BundleListener listener)
        {
            LinkedListNode<BundleListener> last = this.listeners.Last;
            while (last != null)
            {
                if ((this.request != null) && (last == this.listeners.First))
                {
                    this.listeners.AddAfter(last, listener);
                    return;
                }
                if (last.Value.priority >= listener.priority)
                {
                    this.listeners.AddAfter(last, listener);
                    return;
                }
                last = last.Previous;
            }
            this.listeners.AddLast(listener);
        }

        public void Clear()
        {
            this.request = null;
            this.listeners.Clear();
        }

        /// <summary>
        /// Returns true only when the queue is empty, which tells BundleMgr.Update to remove it.
        /// False means work is still waiting.
        /// </summary>
        public bool Update()
        {
            if (this.listeners.Count == 0)
            {
                return true;
            }
            if ((this.request != null) && this.request.isDone)
            {
                // The finished load belongs to the front listener. Storing it in the cache lets
                // the loop below call that listener back and remove it in this same call.
                BundleListener listener = this.listeners.First.Value;
                this.mgr.bundleAssets[listener.resName] = this.request.asset;
                this.request = null;
            }
            if (this.request == null)
            {
                // Serves each front listener whose asset is cached. It stops and waits when the
                // front listener needs a bundle that is still downloading; otherwise it starts one
                // async load and waits for it on later calls.
                while (this.listeners.Count > 0)
                {
                    BundleListener listener2 = this.listeners.First.Value;
                    string resName = listener2.resName;
                    if (!this.mgr.bundleAssets.ContainsKey(resName))
                    {
                        string filePath = listener2.FilePath;
                        if (!this.mgr.bundles.ContainsKey(filePath))
                        {
                            if (!this.mgr.WWWs.ContainsKey(filePath))
                            {
                                this.mgr.WWWs.Add(filePath, listener2.NewWWW());
                            }
                            return false;
                        }
                        this.request = this.mgr.bundles[filePath].LoadAssetAsync(resName, typeof(UnityEngine.Object));
                        break;
                    }
                    listener2.callback(resName, this.mgr.bundleAssets[resName]);
                    this.listeners.RemoveFirst();
                }
            }
            return false;
        }
    }
}
