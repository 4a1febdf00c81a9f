/*
 * Shows an ingredient's name, its used count and its atlas sprite at the sprite's own size.
 */
using UnityEngine;

/// <summary>
/// 菜品制作界面中左侧和右下角已消耗材料数量显示绑定的脚本
/// </summary>
public class IngredientUsedItem : MonoBehaviour {

    public UISprite ingredientSprite;   //材料贴图
    public UILabel ingredientName;      //材料名称
    public UILabel ingredientCount;     //材料已使用数量

    public void Init(IngredientConfig config, int count)
    {
        ingredientName.text = config.name;
        ingredientCount.text = "X" + count;
        string name = "Ingredient_" + config.id;
        ingredientSprite.spriteName = name;

        UIAtlas atlas = ingredientSprite.atlas as UIAtlas;
        // There is no null check here, so the sprite named after the ingredient id must exist in
        // the atlas.
        UISpriteData sprite = atlas.GetSprite(name);
        ingredientSprite.width = sprite.width;
        ingredientSprite.height = sprite.height;
    }
}
