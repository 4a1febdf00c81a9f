/*
 * Plays a circular screen wipe by tweening a Rect that is written into the UITexture material's
 * _ClipRect vector. StartTween runs from rect_end to rect_start and marks the screen dark, and
 * StartTweenInverse runs the other way. iTween calls UpdateSwitchTween by name at each step and
 * OnTweenComplete at the end, which sets the main camera's darkMask and glow to match. Start picks
 * the first rect from CircleScreenClipFrame.bDarkScreen, and Update keeps reapplying it until the
 * material exists.
 */
using UnityEngine;

public class CircleScreenClip : MonoBehaviour
{
    public UITexture uiTexture;

    public Rect rect_start;
    public Rect rect_end;
    bool bDeactiveWhenFinish = false;

    public float duration = 1.0f;

    public iTween.EaseType easeType = iTween.EaseType.linear;

    bool bStartRectApplied = false;
    bool bDark;

    Rect rect_initialize;

    // Use this for initialization
    void Awake()
    {
        // Makes the texture square and at least 400 pixels wider than the screen. A 1920-wide
        // screen gives 2320, and any width under 1136 gives 1536.
        uiTexture.width = Mathf.Max(Screen.width, 1136) + 400;
        uiTexture.height = uiTexture.width;
    }

    void Start()
    {
        if (CircleScreenClipFrame.bDarkScreen)
        {
            rect_initialize = rect_start;
        }
        else
        {
            rect_initialize = rect_end;
        }

        SetScreenClipRect(rect_initialize);
    }

    void Update()
    {
        if (!bStartRectApplied && SetScreenClipRect(rect_initialize))
        {
            bStartRectApplied = true;

            // bDark stays false unless StartTween has run, so the first successful apply hides the
            // dark mask in that case.
            if (!bDark)
            {
                EnableMainCamDarkMask(false);
            }
        }
    }

    public void StartTweenInverse(bool bDeactiveUIWhenCompleted = false)
    {
        bDark = false;
        bDeactiveWhenFinish = bDeactiveUIWhenCompleted;
        // The onupdate and oncomplete strings name methods on this object, so renaming those
        // methods stops the per-step updates and the completion handling.
        iTween.ValueTo(gameObject,
            iTween.Hash("from", rect_start,
                        "to", rect_end,
                        "onupdate", "UpdateSwitchTween",
                        "easetype", easeType,
                        "time", duration,
                        "oncomplete", "OnTweenComplete"));
    }

    public void StartTween(bool bDeactiveUIWhenCompleted = false)
    {
        EnableMainCamGlow(false);

        bDark = true;

        bDeactiveWhenFinish = bDeactiveUIWhenCompleted;
        iTween.ValueTo(gameObject,
            iTween.Hash("from", rect_end,
                        "to", rect_start,
                        "onupdate", "UpdateSwitchTween",
                        "easetype", easeType,
                        "time", duration,
                        "oncomplete", "OnTweenComplete"));

    }

    void EnableMainCamDarkMask(bool bEnable)
    {
        Transform darkMask = Camera.main.transform.Find("darkMask");
        if (darkMask != null)
        {
            darkMask.GetComponent<MeshRenderer>().enabled = bEnable;
        }
    }

    void EnableMainCamGlow(bool bEnable)
    {
        glowEffect e = Camera.main.GetComponent<glowEffect>();
        if (e != null)
        {
            e.enabled = bEnable;
        }
    }

    void UpdateSwitchTween(Rect clipRect)
    {
        SetScreenClipRect(clipRect);
    }

    /// <summary>
    /// Returns false while the UITexture has no draw call or dynamic material yet. Nothing is
    /// applied in that case, and only the initial rect is retried, by Update.
    /// </summary>
    bool SetScreenClipRect(Rect clipRect)
    {
        if(uiTexture.drawCall != null && 
            uiTexture.drawCall.dynamicMaterial != null)
        {
            Vector4 v4ClipRect = new Vector4(clipRect.x, clipRect.y, clipRect.width, clipRect.height);
            uiTexture.drawCall.dynamicMaterial.SetVector("_ClipRect", v4ClipRect);

            return true;
        }

        return false;
    }

    void OnTweenComplete()
    {
        if (bDeactiveWhenFinish)
        {
            App.Game.GUIFrameMgr.DeActive(GUIFrameID.CirleScreenClipAnim, false);
        }

        // After a darken, the mask is shown and glow stays off. After a brighten, the mask is
        // hidden and glow comes back on.
        EnableMainCamDarkMask(bDark);
        EnableMainCamGlow(!bDark);
    }
}
