/*
 * One chat bubble. Init hides everything and stores the speaker, the text and the side. After 0.3
 * s, DoInit shows the bubble with the speaker's avatar on the chosen side and sizes it by the
 * length of the text.
 */
using UnityEngine;

public class FirendChatItem : MonoBehaviour {

    public roleImageNGUINew roleLeft;   //左边角色头像
    public roleImageNGUINew roleRight;  //右边角色头像
    public UILabel lb_content;
    public UISprite bg;
    public UISprite leftBg;
    public UISprite rightBg;

    private Sandbox.Character c;
    private string content;
    private bool bLeft;

    public void Init(Sandbox.Character c, string content, bool bLeft = true)
    {
        this.c = c;
        this.content = content;
        this.bLeft = bLeft;
        roleLeft.gameObject.SetActive(false);
        roleRight.gameObject.SetActive(false);
        lb_content.enabled = false;
        bg.enabled = false;
        leftBg.enabled = false;
        rightBg.enabled = false;
        // Invoke finds the method by its name, so renaming DoInit would stop the bubble from ever
        // appearing.
        Invoke("DoInit", 0.3f);
    }

    private void DoInit()
    {
        lb_content.enabled = true;
        bg.enabled = true;
        int len = content.Length;
        if (bLeft)
        {
            roleLeft.gameObject.SetActive(true);
            roleLeft.SetBodyParts(c.bodyParam, c.gender, "");
            roleRight.gameObject.SetActive(false);
            rightBg.enabled = false;
            leftBg.enabled = true;
            lb_content.alignment = NGUIText.Alignment.Left;
            // Only the left side resets the bubble colour to white; the right side keeps whatever
            // colour the bubble already has.
            bg.color = new Color(1, 1, 1);
        }
        else
        {
            roleRight.gameObject.SetActive(true);
            roleRight.SetBodyParts(c.bodyParam, c.gender, "");
            roleLeft.gameObject.SetActive(false);
            leftBg.enabled = false;
            rightBg.enabled = true;
            lb_content.alignment = NGUIText.Alignment.Right;
        }
        // Text under 10 characters gets a 70-high bubble and anything longer gets 110, so an
        // 8-character line is 70 high.
        if (len < 10)
        {
            bg.height = 70;
        }
        else
        {
            bg.height = 110;
        }
        lb_content.text = GameConfig.commonTextColorCode + content + "[-]";
    }
}
