using UnityEngine;

/// <summary>
/// World-space paper-doll figure of a battle customer (prefab Prefab/Character2D/ +
/// CharacterAssetName.randomRole2D, beside Char2D): one SpriteRenderer per body part, showing the
/// sprite Sprites/RoleParts/&lt;name&gt; of the name rolePartsNew gives for the look, the gender
/// and the current emotion. The NGUI sibling is roleImageNGUINew.
/// </summary>
public class roleImageNew : MonoBehaviour
{
    public SpriteRenderer body;
    public SpriteRenderer eye;
    public SpriteRenderer eyeBow;
    public SpriteRenderer face;
    public SpriteRenderer hair;
    public SpriteRenderer mouth;
    public SpriteRenderer nose;
    public SpriteRenderer glass;
    public SpriteRenderer hat;
    public SpriteRenderer earing;

    const string spritePath = "Sprites/RoleParts/";

    private rolePartsNew.BodyPartParam bodyParam;
    private int gender;
    private int expression = (int)AvatarExpressionType.NORMAL;

    /// <summary>
    /// A new look starts with the normal expression.
    /// </summary>
    public void SetBodyParts(rolePartsNew.BodyPartParam bp, int gender)
    {
        bodyParam = bp;
        this.gender = gender;
        expression = (int)AvatarExpressionType.NORMAL;
        RefreshParts();
    }

    /// <summary>
    /// The value is a Customer.ExpressionType (normal, bored, angry, sad, satisfied); it changes the
    /// eyes, eyebrows and mouth.
    /// </summary>
    public void SetEmotion(int expression)
    {
        this.expression = expression;
        RefreshParts();
    }

    /// <summary>
    /// The customer turns round to walk out: the figure is mirrored left to right about its centre.
    /// </summary>
    public void OnLeave()
    {
        foreach (SpriteRenderer part in Parts())
        {
            if (part == null)
            {
                continue;
            }
            CommonFunc.MirrorX(part.transform);
        }
    }

    SpriteRenderer[] Parts()
    {
        // In rolePartsNew part order.
        return new SpriteRenderer[] { body, eye, eyeBow, face, hair, mouth, nose, glass, hat, earing };
    }

    /// <summary>
    /// A part that is not worn (index 0) or has no sprite is hidden.
    /// </summary>
    void RefreshParts()
    {
        rolePartsNew db = App.Game.World.bodyPartsDB;

        SpriteRenderer[] parts = Parts();
        for (int k = 0; k < parts.Length; k++)
        {
            if (parts[k] == null)
            {
                continue;
            }
            string spriteName = db.GetSpriteName(gender, k, rolePartsNew.GetPartIndex(bodyParam, k), expression);
            if (spriteName.Length > 0)
            {
                parts[k].sprite = Resources.Load<Sprite>(spritePath + spriteName);
                parts[k].enabled = true;
            }
            else
            {
                parts[k].sprite = null;
                parts[k].enabled = false;
            }
        }
    }
}
