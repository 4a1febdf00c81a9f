/*
 * Tweens a clip rect on a UITexture material from rect_start to a padded box around a target,
 * writing it as the _ClipRect vector. StartTween(pos, size) only records the target; the tween
 * itself starts on the next Update. On completion rect_start takes the end rect, so the next tween
 * starts from there. DarkenWholeScreen sets a zero-height rect, which Update then reapplies.
 */
using UnityEngine;

public class SwitchScreenClip : MonoBehaviour
{
    public Vector3 destPos;
    public Vector2 destSize;

    public UITexture uiTexture;

    public Rect rect_start;
    Rect rect_end;

    public float duration = 1.0f;
    public float padding = 10.0f;

    public iTween.EaseType easeType = iTween.EaseType.linear;

    bool bStartRectApplied = false;

    bool bDoTweenNextFrame = false;

    // Use this for initialization
    void Start()
    {
        SetScreenClipRect(rect_start);
    }

    // Update is called once per frame
    void Update()
    {
        if (!bStartRectApplied && SetScreenClipRect(rect_start))
        {
            bStartRectApplied = true;
        }

        if (bDoTweenNextFrame)
        {
            bDoTweenNextFrame = false;
            StartTween();
        }
    }

    public void StartTween(Vector3 pos, Vector2 size)
    {
        destPos = pos;
        destSize = size;

        bDoTweenNextFrame = true;
    }
  
    /// <summary>
    /// destPos is measured from the texture centre, in the same units as the texture size. Example:
    /// a 1000 by 1000 texture with destPos (100, 50), destSize (80, 40) and padding 10 gives a 90
    /// by 50 box, so x is 0.555, y is 0.525, width is 0.09 and height is 0.05.
    /// </summary>
    void StartTween()
    {
        rect_end = new Rect(0, 0, 1, 1);

        float width = destSize.x + padding;
        float height = destSize.y + padding;

        rect_end.x = (destPos.x - 0.5f * width) / uiTexture.width + 0.5f;
        rect_end.y = (destPos.y - 0.5f * height) / uiTexture.height + 0.5f;
        rect_end.width = (1.0f * width) / uiTexture.width;
        rect_end.height = (1.0f * height) / uiTexture.height;

        iTween.ValueTo(gameObject,
            iTween.Hash("from", rect_start,
                        "to", rect_end,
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
        if (uiTexture.drawCall != null &&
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
        rect_start = rect_end;
    }

    public void DarkenWholeScreen()
    {
        rect_start = new Rect(0, 0, 1, 0);

        // Clearing the flag makes Update write the new rect once the material is available.
        bStartRectApplied = false;
    }
}
