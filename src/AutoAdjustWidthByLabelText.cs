using UnityEngine;

/// <summary>
/// Sits on a background widget and sizes it to the width of a label plus padding on both sides.
/// </summary>
public class AutoAdjustWidthByLabelText : MonoBehaviour
{
    public UILabel label;
    public int padding = 20;

    public void AutoAdjust()
    {
        GetComponent<UIWidget>().width = label.width + padding * 2;
    }
}
