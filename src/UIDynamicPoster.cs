/*
 * Runs the intro animation of one poster in three parts: a background that moves and scales, a
 * main image that moves while a UIMaskAnim clips it, and a title that moves and fades in. Awake
 * caches and switches off these parts, Play restarts them together, and Reset returns them to
 * their first frame.
 */
using UnityEngine;

public class UIDynamicPoster : MonoBehaviour
{
    public GameObject go_Bg;
    public GameObject go_Main;
    public GameObject go_Title;

    TweenPosition tp_Bg;
    TweenScale ts_Bg;
    TweenPosition tp_Main;
    UIMaskAnim ma_Main;
    TweenPosition tp_Title;
    TweenAlpha ta_Title;

    void Awake() 
    {
        tp_Bg = go_Bg.GetComponent<TweenPosition>();
        ts_Bg = go_Bg.GetComponent<TweenScale>();
        tp_Main = go_Main.GetComponent<TweenPosition>();
        ma_Main = go_Main.GetComponent<UIMaskAnim>();
        tp_Title = go_Title.GetComponent<TweenPosition>();
        ta_Title = go_Title.GetComponent<TweenAlpha>();

        // Switched off here so that no tween runs before Play is called.
        tp_Bg.enabled = false;
        ts_Bg.enabled = false;
        tp_Main.enabled = false;
        ma_Main.enabled = false;
        tp_Title.enabled = false;
        ta_Title.enabled = false;
    }
    

    public void Play()
    {
        tp_Bg.enabled = true;
        ts_Bg.enabled = true;
        tp_Main.enabled = true;
        ma_Main.enabled = true;
        tp_Title.enabled = true;
        ta_Title.enabled = true;

        tp_Bg.ResetToBeginning();
        ts_Bg.ResetToBeginning();
        tp_Main.ResetToBeginning();
        tp_Title.ResetToBeginning();
        ta_Title.ResetToBeginning();

        tp_Bg.PlayForward();
        ts_Bg.PlayForward();
        tp_Main.PlayForward();
        tp_Title.PlayForward();
        ta_Title.PlayForward();

        // The mask is armed rather than played, so it waits out its own delay before its clip
        // tween starts.
        ma_Main.Activate();
    }

    public void Reset()
    {
        tp_Bg.ResetToBeginning();
        ts_Bg.ResetToBeginning();
        tp_Main.ResetToBeginning();
        tp_Title.ResetToBeginning();
        ta_Title.ResetToBeginning();
        ma_Main.ResetToBeginning();
    }
}
