/*
 * Downloads one URL with WWW, driven by Update each frame. When the download finishes, it saves
 * the bytes under ResMgr.LocalBundlePath and hands the finished WWW to the listener once. Calls go
 * Init, Begin, Update every frame, then Release. An error starts a new request for the same URL at
 * once, and a request whose progress has not risen for 60 seconds of frame time is restarted.
 */
using System.IO;
using UnityEngine;

public class DownloadTask
{
    private const long DEADTH_LINK_TIME = 60000L;
    protected WWWListener Listener;
    protected float progress;
    protected float timer;
    protected string url;
    protected WWW www;

    public void Begin()
    {
        this.ReqWWW();
    }

    private void CacheToLocalStorage(WWW www)
    {
 
        // The local file name is the URL's last path segment. For example, a URL ending in
        // /bundles/ui.bundle is saved as ui.bundle, replacing any file already there.
        string fileNameFromUrl = this.GetFileNameFromUrl(url);

        string file = ResMgr.LocalBundlePath + fileNameFromUrl;
        FileStream stream;

        byte[] bytes = www.bytes;
        if (File.Exists(file))
        {
            stream = new FileStream(file, FileMode.Truncate);
        }
        else
        {
            stream = new FileStream(file, FileMode.Create);
        }

        stream.Write(bytes, 0, bytes.Length);
        stream.Flush();
        stream.Close();
        Debug.Log("SaveBundleToLocalDisk --- path: " + file + " --- fileName: " + fileNameFromUrl);
    }

    public string GetFileNameFromUrl(string url)
    {
        return Path.GetFileName(url);
    }

    public float GetProgress()
    {
        if (this.www == null)
        {
            return 0f;
        }
        return this.www.progress;
    }

    /// <summary>
    /// Returns empty until Begin has created a request, even when Init has already set a URL.
    /// </summary>
    public string GetUrl()
    {
        if (this.www == null)
        {
            return string.Empty;
        }
        return this.url;
    }

    public void Init(string Url, WWWListener Listener)
    {
        this.url = Url;
        this.timer = 0f;
        this.progress = 0f;
        this.Listener = Listener;
    }

    public bool IsDone()
    {
        if (this.www == null)
        {
            return false;
        }
        return this.www.isDone;
    }

    /// <summary>
    /// Closes the retry dialog whatever confirm is. Retries themselves come from Update.
    /// </summary>
    public void OnRetry(bool confirm)
    {
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.DownloadRetryDialog, false);
    }

    public void Release()
    {
        this.www.Dispose();
        this.www = null;
        this.url = null;
        this.Listener = null;
    }

    private void ReqWWW()
    {

        if (string.IsNullOrEmpty(this.url))
        {
            Debug.LogWarning("WWWFileUrl is null");
        }
        else if (this.Listener == null)
        {
            Debug.LogWarning("WWWListener is null");
        }
        else
        {
            // No request is created when the URL or the listener is missing, and Update then does
            // nothing.
            this.www = new WWW(this.url);
        }
    }

    public void Update()
    {
        if (this.www != null)
        {
            if ((this.www.error != null) && (this.www.error != string.Empty))
            {
                Debug.Log("www error when download: " + this.url + ":" + this.www.url + ":" + this.www.error);
                this.ReqWWW();
            }
            else
            {
                // Any rise in progress, or completion, resets the stall timer. Example: if
                // progress stays at 0.4, the timer reaches 60 and the request restarts.
                if (this.IsDone() || (this.GetProgress() > this.progress))
                {
                    this.timer = 0f;
                    this.progress = this.GetProgress();
                }
                if (this.IsDone() && (this.Listener != null))
                {
                    this.CacheToLocalStorage(www);

                    this.Listener.callback(this.www);
                    // Clearing the listener makes the save and the callback happen only once,
                    // because isDone stays true on later frames.
                    this.Listener = null;
                }
                if (this.timer >= 60f)
                {
                    Debug.LogWarning("dead link: " + this.url + ":" + this.www.url);
                    this.ReqWWW();
                    this.timer = 0f;
                }
                this.timer += Time.deltaTime;
            }
        }
    }
}
