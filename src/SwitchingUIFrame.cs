/*
 * A GUI frame with no scene blur or show effects that stores itself as the static Instance and
 * passes FadeIn and FadeOut by name to CallWapperFunction.
 */
using UnityEngine;
using Sandbox;

public class SwitchingUIFrame : GUIFrame
{
    // global instance
    public static SwitchingUIFrame Instance;

    public SwitchingUIFrame(int id)
        : base(id)
    {
        // 不需要界面模糊
        needBlurScene = false;

        // 不需要动效
        haveShowAnimation = false;
        haveFXAfterShown = false;

        Instance = this;
    }

    public void FadeIn()
    {
        CallWapperFunction("FadeIn");
    }

    public void FadeOut()
    {
        CallWapperFunction("FadeOut");
    }
}
