/*
 * Storage cell for one ingredient that shows its icon scaled to 100 units tall, its name with the
 * count, and a full marker.
 */
using UnityEngine;


public class StorageItem : MonoBehaviour
{
    public UISprite icon;
    public UISprite full;
    public UILabel itemName;

    int contentId;

    public void Initialized(int id, int count, int maxCount)
    {
        string spriteName = "Ingredient_";
        UIAtlas atlas = (UIAtlas)this.icon.atlas;

        // The marker shows once count reaches maxCount: 10 of 10 or 12 of 10 show it, while 9 of
        // 10 does not.
        this.full.enabled = (count < maxCount) ? false : true;

        this.contentId = id;

        spriteName = "Ingredient_";
        this.icon.spriteName = spriteName + id;
        UISpriteData spriteData = atlas.GetSprite(icon.spriteName);
        if (spriteData != null)
        {
            float factor = 100f / spriteData.height;

            this.icon.width = Mathf.FloorToInt(spriteData.width * factor);
            this.icon.height = Mathf.FloorToInt(spriteData.height * factor);
        }
        IngredientConfig cfg = App.Game.GDHolder.GetIngredientConfig(id);
            this.itemName.text = cfg.name + " X" + count;
    }

}
