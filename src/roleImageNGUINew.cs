using UnityEngine;

/// <summary>
/// NGUI paper-doll portrait (prefab Prefab/Character2D/roleImgNGUI and the NPC info items): one
/// UISprite per body part, each showing the sprite rolePartsNew names for the look, the gender and
/// the current emotion, and a label with the person's name.
/// </summary>
public class roleImageNGUINew : MonoBehaviour
{
    public UISprite body;
    public UISprite eye;
    public UISprite eyeBow;
    public UISprite face;
    public UISprite hair;
    public UISprite mouth;
    public UISprite nose;
    public UISprite glass;
    public UISprite hat;
    public UISprite earing;

    public UILabel nameLabel;

    private rolePartsNew.BodyPartParam bodyParam;
    private int gender;
    private int expression = (int)AvatarExpressionType.NORMAL;
    private bool bShowName = true;
    private bool bFlipped = false;

    /// <summary>
    /// A new look starts with the normal expression. An empty name shows no name.
    /// </summary>
    public void SetBodyParts(rolePartsNew.BodyPartParam bp, int gender, string name = "")
    {
        bodyParam = bp;
        this.gender = gender;
        expression = (int)AvatarExpressionType.NORMAL;

        if (nameLabel != null)
        {
            nameLabel.text = (name == null) ? "" : name;
        }
        RefreshName();
        RefreshParts();
    }

    /// <summary>
    /// The value is in CharAnim2D.ExpressionType order (normal, bored, angry, sad, satisfied); it
    /// changes the eyes, eyebrows and mouth of the look last set.
    /// </summary>
    public void SetEmotion(int expression)
    {
        this.expression = expression;
        RefreshParts();
    }

    public void ShowName(bool bShow)
    {
        bShowName = bShow;
        RefreshName();
    }

    /// <summary>
    /// Mirrors the portrait left to right (true) or back (false): each part moves to the other
    /// side of the portrait's centre and is turned over.
    /// </summary>
    public void FlipHorizental(bool bFlip)
    {
        if (bFlip == bFlipped)
        {
            return;
        }
        bFlipped = bFlip;

        foreach (UISprite sprite in Parts())
        {
            if (sprite == null)
            {
                continue;
            }
            CommonFunc.MirrorX(sprite.transform);
        }
    }

    UISprite[] Parts()
    {
        // In rolePartsNew part order.
        return new UISprite[] { body, eye, eyeBow, face, hair, mouth, nose, glass, hat, earing };
    }

    void RefreshName()
    {
        if (nameLabel == null)
        {
            return;
        }
        nameLabel.gameObject.SetActive(bShowName && nameLabel.text.Length > 0);
    }

    /// <summary>
    /// A part that is not worn (index 0) or has no sprite is hidden.
    /// </summary>
    void RefreshParts()
    {
        rolePartsNew db = App.Game.World.bodyPartsDB;

        UISprite[] parts = Parts();
        for (int k = 0; k < parts.Length; k++)
        {
            if (parts[k] == null)
            {
                continue;
            }
            string spriteName = db.GetSpriteName(gender, k, rolePartsNew.GetPartIndex(bodyParam, k), expression);
            parts[k].spriteName = spriteName;
            parts[k].enabled = spriteName.Length > 0;
        }
    }
}
