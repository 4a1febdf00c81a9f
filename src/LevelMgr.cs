using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes by name and calls the listener back with the scene name once the load is done.
/// Ticked by App.
/// </summary>
public class LevelMgr
{
    private class LevelLoading
    {
        public string sceneName;
        public AsyncOperation operation;
        public LevelListener listener;
    }

    private List<LevelLoading> loadings = new List<LevelLoading>();

    /// <summary>
    /// No scene ships in a bundle; all are in the build.
    /// </summary>
    public bool IsSceneInBundle(string scene)
    {
        return false;
    }

    /// <summary>
    /// Bundled scenes: none exist, so this loads the scene from the build like LoadLevel.
    /// </summary>
    public void GetLevel(string scene, LevelListener l)
    {
        LoadLevel(scene, l);
    }

    public void LoadLevel(string scene, LevelListener l)
    {
        LevelLoading loading = new LevelLoading();
        loading.sceneName = scene;
        loading.listener = l;
        loading.operation = SceneManager.LoadSceneAsync(scene);
        loadings.Add(loading);
    }

    public void Update()
    {
        // A callback may start the next load, so finished loads are taken off before calling back.
        foreach (LevelLoading loading in loadings.ToArray())
        {
            if (loading.operation == null || loading.operation.isDone)
            {
                loadings.Remove(loading);
                if (loading.listener != null && loading.listener.callback != null)
                {
                    loading.listener.callback(loading.sceneName);
                }
            }
        }
    }
}
