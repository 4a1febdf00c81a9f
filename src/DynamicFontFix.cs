/*
 * Pushes every string from the app's string resources into a dynamic font's texture, at most once
 * per run, through a lazily created singleton component. A static flag makes later calls to
 * DynamicFontProblemFix do nothing.
 */
using UnityEngine;

public class DynamicFontFix : MonoBehaviour
{
    public Font font;
    public string text;

    static bool isFixed;

    private static DynamicFontFix inst;

    private static DynamicFontFix Inst
    {
        get
        {
            if(inst == null)
            {
                GameObject go = new GameObject(typeof(DynamicFontFix).Name);
                inst = go.AddComponent<DynamicFontFix>();
            }
            return inst;
        }
    }

    void Awake()
    {
        if (inst == null) inst = this;//重加载场景时inst为null需重新赋值

        // A second instance destroys its own GameObject, so the first stays the only one.
        if (inst != null && inst != this)
        {
            GameObject.Destroy(gameObject);
            return;
        }
    }

    public static void DynamicFontProblemFix()
    {
        if (!isFixed)
        {
            isFixed = true;
            Inst.text = App.StringResCtrl.GetAllText();
            // 50 is the font size the characters are rendered at in the texture.
            Inst.font.RequestCharactersInTexture(Inst.text, 50);
            Texture texture = Inst.font.material.mainTexture;
            Logger.LogYellow("font texture w " + texture.width + " h " + texture.height);
        }
    }
}
