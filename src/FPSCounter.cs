/*
 * Measures frames per second over real-time windows and draws the latest value in the top-right
 * corner on each GUI pass. Update counts frames, and OnGUI only reads the stored value. A
 * coroutine posts a fixed form to a server and logs the outcome.
 */
using UnityEngine;
using System.Collections;

public class FPSCounter : MonoBehaviour
{
    public float updateInterval = 0.5f;
    double lastInterval;
    int frames = 0;
    double fps;
    void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }
    void OnGUI()
    {
        GUI.contentColor = Color.white;
        GUI.skin.label.fontSize = 35;
        GUI.Label(new Rect(Screen.width - 150, 0, 150, 40), fps.ToString("f2"));
    }
    void Update()
    {
        ++frames;
        double timeNow = Time.realtimeSinceStartup;
        // With updateInterval 0.5, 31 frames counted when 0.52 s have passed give 31 / 0.52 ≈ 59.6
        // fps.
        if (timeNow > lastInterval + updateInterval)
        {
            fps = frames / (timeNow - lastInterval);
            frames = 0;
            lastInterval = timeNow;
        }
    }

    delegate void uploader();

    int DoUpload()
    {
        // Returns 1 at once, before the request finishes.
        StartCoroutine(Upload());
        return 1;
    }

    IEnumerator Upload()
    {
        WWWForm form = new WWWForm();
        form.AddField("list", "[1,2,3,4]");
        string url = "http://game-server.example/server/cooksubmit";
        UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post(url, form);
        // Suspends the coroutine until the request completes.
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("***Form upload complete!");
        }
    }
}
