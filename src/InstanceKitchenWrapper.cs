/*
 * Fills the instance kitchen panel when it wakes. It adds one price row for each dish of the
 * instance currently selected in InstancesBrowserFrame. It then adds one kitchen row for each
 * equipment, ingredient and container of the player's shop whose type matches that instance's
 * shopType. Rows take their name and id from game config and their level from the player's shop
 * view data. The code depends on InstancesBrowserFrame holding a selected instance config at the
 * moment this object wakes.
 */
using UnityEngine;

public class InstanceKitchenWrapper : MonoBehaviour
{
    public GameObject kitchenItemPrefab;
    public UIGrid kitchenItemGrid;

    public GameObject priceItemPrefab;
    public UIGrid priceGrid;

    private void Awake()
    {
        PBViewShop shopToShow = null;
        foreach (PBViewDish vd in InstancesBrowserFrame.Instance.SelectedInstanceConfig.Dishes)
        {
            AddPriceItem(vd);
        }
    
        DataSysUser playerDS = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        foreach (PBViewShop vs in playerDS.viewUser.myCompany.allShops)
        {
            // The first shop of a matching type wins; if the player owns none, only the price rows
            // are built.
            if (vs.type == InstancesBrowserFrame.Instance.SelectedInstanceConfig.shopType)
            {
                shopToShow = vs;
                break;
            }
        }

        if (shopToShow == null)
            return;

        foreach (PBViewShopEquipment equip in shopToShow.equipments)
        {
            EquipmentConfig equipCfg = App.Game.GDHolder.GetEquipConfig(equip.type);
            AddKitchenItem(equipCfg.name, equip.level, equipCfg.id);
        }

        foreach (PBViewShopIngedient ingredient in shopToShow.ingredients)
        {
            IngredientConfig ingredientCfg = App.Game.GDHolder.GetIngredientConfig(ingredient.type);
            AddKitchenItem(ingredientCfg.name, ingredient.level, ingredientCfg.id);
        }

        foreach (PBViewShopContainer container in shopToShow.containers)
        {
            ContainerConfig containerCfg = App.Game.GDHolder.GetContainerConfig(container.type);
            AddKitchenItem(containerCfg.name, container.level, containerCfg.id);
        }
    }

    private void AddPriceItem(PBViewDish vd)
    {
        GameObject obj = GameObject.Instantiate(priceItemPrefab) as GameObject;
        obj.GetComponent<PriceItem>().Init(vd);
        // Parenting under the grid transform is what places the row in that grid.
        obj.transform.parent = priceGrid.transform;
    }

    private void AddKitchenItem(string name, int level, int id)
    {
        GameObject obj = GameObject.Instantiate(kitchenItemPrefab) as GameObject;
        obj.GetComponent<KitchenItem>().Init(name, level,id);
        obj.transform.parent = kitchenItemGrid.transform;
    }


}
