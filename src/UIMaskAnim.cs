/*
 * Animates the clip rectangle of a UITexture's material from one Rect to another with iTween,
 * passing each in-between Rect to the shader as the _ClipRect vector. Activate or
 * bActiveWhenStarted arms it. Update then counts time and, once delay has passed, starts one tween
 * from rect_start to rect_end. ResetToBeginning puts the clip back at rect_start and disarms it.
 */
using UnityEngine;

public class UIMaskAnim : MonoBehaviour
{
    UITexture uiTexture;

    public float duration = 1f;

    public iTween.EaseType easeType = iTween.EaseType.linear;

    public float delay;

    public Rect rect_start;

    public Rect rect_end;

    public bool bActiveWhenStarted;

    bool bDeactiveWhenFinish;

    /// <summary>
    /// Grows only while the mask is active and is compared with delay in seconds.
    /// </summary>
    float timeSinceStart;
    bool bPlaying;
    bool bActive;

    public Rect current_rect;

    void Awake()
    {
        uiTexture = gameObject.GetComponent<UITexture>();
    }

    void Start()
    {
        if (bActiveWhenStarted)
        {
            ResetToBeginning();
            bActive = true;
        }
    }

    void Update()
    {
        if (!bActive)
            return;

        timeSinceStart += Time.deltaTime;
        if (timeSinceStart < delay)
            return;

        // bPlaying makes sure the tween starts once for each activation, not on every frame after
        // the delay.
        if (!bPlaying)
        {
            StartTweenInverse();
            bPlaying = true;
        }
    }

    public void StartTweenInverse(bool bDeactiveUIWhenCompleted=false)
    {
        bDeactiveWhenFinish = bDeactiveUIWhenCompleted;

        // For duration seconds, iTween calls UpdateSwitchTween on this GameObject with each
        // in-between Rect.
        iTween.ValueTo(gameObject, iTween.Hash("from", rect_start,
                              "to", rect_end,
                              "onupdate", "UpdateSwitchTween",
                              "easetype", easeType,
                              "time", duration,
                              "oncomplete", "OnTweenComplete"));
    }

    public void StartTween(bool bDeactiveUIWhenCompleted = false)
    {
        bDeactiveWhenFinish = bDeactiveUIWhenCompleted;

        iTween.ValueTo(gameObject, iTween.Hash("from", rect_end,
                              "to", rect_start,
                              "onupdate", "UpdateSwitchTween",
                              "easetype", easeType,
                              "time", duration,
                              "oncomplete", "OnTweenComplete"));
    }

    void UpdateSwitchTween(Rect clipRect)
    {
        SetScreenClipRect(clipRect);
    }

    bool SetScreenClipRect(Rect clipRect)
    {
        // The material exists only once the texture has a draw call. Before that the Rect is
        // dropped, current_rect keeps its old value and false is returned.
        if (uiTexture.drawCall != null &&
            uiTexture.drawCall.dynamicMaterial != null)
        {
            current_rect = clipRect;

            Vector4 neocliprect = new Vector4(clipRect.x,
                                              clipRect.y,
                                              clipRect.width,
                                              clipRect.height);
            uiTexture.drawCall.dynamicMaterial.SetVector("_ClipRect",
                neocliprect);

            return true;
        }

        return false;
    }

    void OnTweenComplete()
    {
      
    }

    public void ResetToBeginning()
    {
        SetScreenClipRect(rect_start);
        timeSinceStart = 0f;
        bPlaying = false;
        bActive = false;
    }

    public void Activate()
    {
        bActive = true;
    }
}
