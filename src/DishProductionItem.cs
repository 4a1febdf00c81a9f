/*
 * Shows one step of a recipe. A step is an ingredient with its icon and a numbered label, an
 * equipment requirement, or the final drag-to-finish hint, and its text is wrapped in NGUI colour
 * tags.
 */
using UnityEngine;

public class DishProductionItem : MonoBehaviour {

    public UILabel stepName;
    public UILabel stepIdx;
    public UITexture icon;

    public void Init(IngredientConfig cfg, int idx, int shopType, bool bShowIdx = true)
    {
        stepName.text = "[333333]" + cfg.name + "[-]";
        stepIdx.text = "[333333]" + idx + ". 点击[-]";
        string strShopType = shopType.ToString();
        // The icon path is built from the shop type and the ingredient id, so shop type 2 with
        // ingredient 15 loads Sprites/2/Ingredients/Ingredient_15.
        Texture2D tx = Resources.Load("Sprites/" + strShopType + "/Ingredients/Ingredient_" + cfg.id) as Texture2D;
        icon.mainTexture = tx;
        stepIdx.enabled = bShowIdx;
    }
    public void Init(EquipmentConfig cfg, int idx, bool bShowIdx = true)
    {
        stepName.text = "[333333]需要 " + cfg.name + "[-]";
        icon.enabled= false;
        stepIdx.enabled = false;
    }

    public void InitLastStep(int idx)
    {
        stepName.text = "[333333]*拖放到台面或给顾客以完成制作[-]";
        icon.enabled= false;
        stepIdx.enabled = false;
    }
}
