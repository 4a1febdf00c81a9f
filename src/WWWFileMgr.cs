using System.Collections.Generic;

/// <summary>
/// Runs one DownloadTask per requested url, ticked by App; a task is dropped once it has finished
/// and called its listener.
/// </summary>
public class WWWFileMgr
{
    private List<DownloadTask> tasks = new List<DownloadTask>();

    public void LoadWWWFile(string url, WWWListener l)
    {
        DownloadTask task = new DownloadTask();
        task.Init(url, l);
        task.Begin();
        tasks.Add(task);
    }

    public bool IsDownloading(string url)
    {
        foreach (DownloadTask task in tasks)
        {
            if (task.GetUrl() == url)
            {
                return true;
            }
        }
        return false;
    }

    public void Update()
    {
        // Listeners may start new downloads, so the loop runs over a copy.
        foreach (DownloadTask task in tasks.ToArray())
        {
            task.Update();
            if (task.IsDone())
            {
                tasks.Remove(task);
                task.Release();
            }
        }
    }
}
