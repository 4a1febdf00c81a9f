/*
 * Encyclopedia entry whose behaviour depends on a content type code: 1 for ingredient, 2 for
 * skill, 3 for dish. Initialized picks the icon and name from game data for that type and id.
 * OnClick uses the same stored type and id to re-set the name or to open the skill or dish detail
 * frame with its config.
 */
using UnityEngine;


public class PediaItem : MonoBehaviour
{
    public UISprite icon;
    public UISprite learned;
    public UILabel itemName;

    int contentType;
    int contentId;

    public void Initialized(int id, int type)
    {
        // Type values other than 1, 2 or 3 leave the icon and name untouched.
        string spriteName = "Ingredient_";
        UIAtlas atlas = (UIAtlas)this.icon.atlas;

        this.contentType = type;

        this.contentId = id;
        if (type == 1)
        {
            spriteName = "Ingredient_";
            this.icon.spriteName = spriteName + id;
            UISpriteData spriteData = atlas.GetSprite(icon.spriteName);
            if(spriteData != null)
            {
                // Icons are scaled to 100 units tall while keeping the aspect ratio; for example,
                // an 80x50 sprite gives factor 2 and a 160x100 icon.
                float factor = 100f / spriteData.height;
                this.icon.width = Mathf.FloorToInt(spriteData.width * factor);
                this.icon.height = Mathf.FloorToInt(spriteData.height * factor);
            }
            IngredientConfig cfg = App.Game.GDHolder.GetIngredientConfig(id);
            this.itemName.text = cfg.name;
        }
        else if (type == 2)
        {
            spriteName = "Skill_";
            // Skill entries clear the sprite name, so no icon is drawn; they show the name plus
            // level instead.
            this.icon.spriteName = "";
            SkillConfig cfg = App.Game.GDHolder.GetSkillConfig(id);
            itemName.text = cfg.name + " lv." + cfg.level;

            DataSysUser ds = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
            // The learned mark is only enabled here; this method leaves it as it is for unlearned
            // skills.
            if(ds.IsSkillLearned(id))
            {
                learned.enabled = true;
            }
        }
        else if (type == 3)
        {
            spriteName = "Dish_";
            this.icon.spriteName = spriteName + id;
            UISpriteData spriteData = atlas.GetSprite(icon.spriteName);
            if (spriteData != null)
            {
                float factor = 100f / spriteData.height;
                this.icon.width = Mathf.FloorToInt(spriteData.width * factor);
                this.icon.height = Mathf.FloorToInt(spriteData.height * factor);
            }
            DishConfig cfg = App.Game.GDHolder.GetDishConfig(id);
            this.itemName.text = cfg.name;
        }

    }

    private void OnClick()
    {
        if(this.contentType == 1)
        {
            // For ingredients, a click only re-reads the name from config, and no frame opens.
            IngredientConfig cfg = App.Game.GDHolder.GetIngredientConfig(this.contentId);
            this.itemName.text = cfg.name;
        }
        else if (this.contentType == 2)
        {
            // The config is placed in a static field on the detail frame before that frame is
            // activated.
            CheckSkillDetailFrame.skillCfg = App.Game.GDHolder.GetSkillConfig(this.contentId);
            App.Game.GUIFrameMgr.Active(GUIFrameID.ShopCheckSkillDetail);
        }
        else if (this.contentType == 3)
        {
            CheckDishDetailFrame.dishCfg = App.Game.GDHolder.GetDishConfig(this.contentId);
            App.Game.GUIFrameMgr.Active(GUIFrameID.ShopCheckDishDetail);
        }
    }
}
