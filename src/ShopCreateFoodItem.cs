/*
 * Row for a dish or a category in the create-food list. Init either fills a dish row with name and
 * price or turns the row into a centred, outlined category heading. A click on a dish row sends
 * ShopTry2CreateItem with the dish type, but only if the selected shop's menu contains that type.
 */
using UnityEngine;

public class ShopCreateFoodItem : MonoBehaviour
{
    public UILabel itemName;
    public UILabel price;
    public UILabel dash;
    PBViewDish vd;
    public GameObject changePriceBtn;


    public void Init(PBViewDish vd)
    {
        itemName.text = vd.name;
        price.text = "$" + vd.price;
        this.vd = vd;
    }

    public void Init(string catergoryName)
    {
        itemName.fontSize += 5;
        itemName.color = Color.white;
        itemName.effectStyle = UILabel.Effect.Outline8;
        itemName.effectColor = new Color(0.1f, 0.1f, 0.1f);

        itemName.alignment = NGUIText.Alignment.Center;
        dash.gameObject.SetActive(false);
        price.gameObject.SetActive(false);
        itemName.text = catergoryName;

        if (changePriceBtn != null)
        {
            changePriceBtn.SetActive(false);
        }
    }

    private void OnClick()
    {
        // Category rows have no dish data, so clicks on them are ignored.
        if (vd == null)
        {
            return;
        }
        Logger.Log("click on " + itemName.text);

        // 找到菜谱
        foreach (PBViewDish dish in ShopBrowserFrame.Instance.SelectedShop.dishesOnMenu)
        {
            if(dish.type == this.vd.type)
            {
                QuickParamMsg msg = new QuickParamMsg("ShopTry2CreateItem");
                msg._int = dish.type;
                App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);

                return;
            }
        }
    }

}
