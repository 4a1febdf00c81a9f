using UnityEngine;

/// <summary>
/// Base of the frame wrappers that take part in the frame's show animation; the other wrappers are
/// plain MonoBehaviours. GUIFrameMgr reaches OnFrameShowAnimCompleted by name when the animation ends.
/// </summary>
public class GUIFrameWrapper : MonoBehaviour
{
    public UIPanel pl_content;

    protected virtual void OnFrameShowAnimCompleted()
    {
    }
}
