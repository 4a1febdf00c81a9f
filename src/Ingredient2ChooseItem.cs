/*
 * Shows one choosable ingredient with its stock and atlas sprite. On click it sends the ingredient
 * id as a message, and it advances the newbie guide while a guide is running in month 1 of year 1.
 */
using UnityEngine;

/// <summary>
/// 菜品制作界面中可以选中的材料图标绑定的脚本
/// </summary>
public class Ingredient2ChooseItem : MonoBehaviour {

    public UISprite ingredientSprite;   //材料贴图
    public UILabel ingredientName;      //材料名称
    public UILabel ingredientCount;     //材料当前库存

    private IngredientConfig ingredientConfig;

    public void Init(IngredientConfig config, PBViewShopIngedient vi)
    {
        ingredientConfig = config;
        ingredientName.text = config.name;
        ingredientCount.text = "X" + vi.count;
        string name = "Ingredient_" + config.id;
        ingredientSprite.spriteName = name;
        gameObject.name = config.name;

        UIAtlas atlas = ingredientSprite.atlas as UIAtlas;
        UISpriteData sprite = atlas.GetSprite(name);
        if (sprite != null)
        {
            // Scales the sprite to 80 units high and keeps its aspect: a 60x160 sprite has a ratio
            // of 0.5 and becomes 30x80.
            float ratio = 80.0f / sprite.height;
            ingredientSprite.width = Mathf.FloorToInt(sprite.width * ratio);
            ingredientSprite.height = Mathf.FloorToInt(sprite.height * ratio);
        }
    }

    /// <summary>
    /// Init must have run first, since the message reads the stored config's id.
    /// </summary>
    void OnClick()
    {
        QuickParamMsg msg = new QuickParamMsg("ClickIngredient2ChooseItemMsg");
        msg._int = ingredientConfig.id;
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);

        //新手引导代码
        if (App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1)
        {
            App.Game.NewbieGuideMgr.NextStep();
        }
    }
}
