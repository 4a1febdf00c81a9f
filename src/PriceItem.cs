/*
 * Menu row with three set-ups: a dish from the shop's view data with its price, a category heading
 * in larger outlined text, or a dish config whose status line tells whether it is not learned or
 * not set up on the menu. A click works only in BuildState. It resolves a dish type from whichever
 * source was set, opens the dish detail frame with that config and deactivates the shop menu
 * frame.
 */
using UnityEngine;

public class PriceItem : MonoBehaviour
{
    public UILabel itemName;
    public UILabel price;
    public UILabel dash;
    PBViewDish vd;

    public GameObject changePriceBtn;

    public UILabel newOne;

    DishConfig cfg;


    public void Init(PBViewDish vd)
    {
        itemName.text = vd.name;
        price.text = "$" + vd.price;
        this.vd = vd;

        if (newOne != null)
        {
            newOne.enabled = vd.bNew;
        }

        // The change-price button is hidden outside BuildState.
        if(!(App.Game.GameStateMgr.ActiveState is BuildState) && changePriceBtn != null)
        {
            changePriceBtn.SetActive(false);
        }
    }

    public void Init(string catergoryName)
    {
        itemName.fontSize += 5;
        itemName.color = Color.white;
        itemName.effectStyle = UILabel.Effect.Outline8;
        itemName.effectColor = new Color(0.1f, 0.1f, 0.1f);

        if (newOne != null)
        {
            newOne.enabled = false;
        }

        itemName.alignment = NGUIText.Alignment.Center;
        dash.gameObject.SetActive(false);
        price.gameObject.SetActive(false);
        itemName.text = catergoryName;

        if (changePriceBtn != null)
        {
            changePriceBtn.SetActive(false);
        }
    }

    public void Init(DishConfig dc)
    {
        itemName.text = dc.name;
        bool bLearned = IsDishLearned(dc.id);
        bool bOnMenu = IsDishOnMenu(dc.id);

        price.color = Color.red;
        price.transform.localPosition = new Vector3(100, 0, 0);
        price.alignment = NGUIText.Alignment.Left;
        // There are two fixed status texts: one for a dish not learned, one for a dish learned but
        // absent from the selected shop's menu. A dish that is learned and on the menu leaves the
        // text empty.
        price.text = (bLearned) ? "" : "未习得";
        if (bLearned && !bOnMenu)
        {
            price.text = "未配置原料或设备";
        }
        // Clearing vd makes OnClick use the config's id instead.
        this.vd = null;
        this.cfg = dc;

        newOne.enabled = false;
        dash.gameObject.SetActive(false);
        changePriceBtn.SetActive(false);
    }

    // for instance only
    bool IsDishLearned(int type)
    {
        DataSysUser ds = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        return ds.IsDishLearned(type);
    }

    bool IsDishOnMenu(int type)
    {
        bool bOnMenu = false;
        // Linear scan of the selected shop's menu that stops at the first dish with a matching
        // type.
        foreach (PBViewDish dish in ShopBrowserFrame.Instance.SelectedShop.dishesOnMenu)
        {
            if(dish.type == type)
            {
                bOnMenu = true;
                break;
            }
        }

        return bOnMenu;
    }

    private void OnClick()
    {
        if(!(App.Game.GameStateMgr.ActiveState is BuildState))
        {
            return;
        }

        int type = 0;

        if (vd != null)
        {
            type = vd.type;
        }
        else if (cfg != null)
        {
            type = cfg.id;
        }

        // Type 0 means neither vd nor cfg was set, as for a category heading, so the click does
        // nothing.
        if(type == 0)
        {
            return;
        }

        Logger.Log("click on " + itemName.text);
        CheckDishDetailFrame.dishCfg = App.Game.GDHolder.GetDishConfig(type);
        App.Game.GUIFrameMgr.Active(GUIFrameID.ShopCheckDishDetail);
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.ShopMenuFrame, false);
    }
}
