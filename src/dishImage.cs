using UnityEngine;

/// <summary>
/// The picture of a kitchen item (dish, ingredient, semi-product, equipment) on its "body" child:
/// a sprite from Resources drawn by bodyLayer, whose sorting order the items adjust.
/// </summary>
public class dishImage : MonoBehaviour
{
    public SpriteRenderer bodyLayer;

    /// <summary>
    /// Shows the sprite at this Resources path.
    /// </summary>
    public void Init(string resPath)
    {
        Sprite sprite = Resources.Load<Sprite>(resPath);
        if (sprite == null)
        {
            Logger.LogError("cannot load sprite " + resPath);
        }
        SetSprite(sprite);
    }

    public void SetSprite(Sprite sprite)
    {
        bodyLayer.sprite = sprite;
    }
}
