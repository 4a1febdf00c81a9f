/*
 * One dish row that shows either a dish on a shop's menu or a candidate to add. Initialize picks
 * the label and colour from two checks: whether the dish is on the menu, and whether a pending
 * add-dish instruction already names its type. A click opens dish details in mode 0. In mode 1 it
 * toggles the candidate and reports its type by message.
 */
using UnityEngine;

public class DishOnMenuItem : MonoBehaviour {

    public UILabel lb_Name;
    public UILabel lb_price;
    public UILabel lb_onMenu;
    public UISprite spt_bg;
    private PBViewDish data;
    private bool bOnMenu;
    private bool bToAdd = false;
    /// <summary>
    /// 0 for on the menu, 1 for not on the menu, 2 when a pending add instruction already names
    /// this dish type.
    /// </summary>
    private int status;
    private int clickBehaviorMode;

    //mode默认为0，浏览可添加菜品时为1
    public void Initialize(PBViewDish vd, bool bOnMenu = true, int mode = 0)
    {
        data = vd;
        lb_Name.text = data.name;
        lb_price.text = "$" + data.price;
        status = bOnMenu? 0:1;
        if (bOnMenu)
        {
            lb_onMenu.text = "on menu";
            spt_bg.color = Color.gray;
        }
        else
        {
            Instruction ins = AddDishToMenuFrame.currentShop.Modifier.GetInstruction(InstructionType.Ins_shop_AddDishOnMenu);
            if (ins == null)
            {
                lb_onMenu.text = "new";
                spt_bg.color = Color.green;
            } else            {
                bool flag = false;
                // The instruction's int list is read in steps of two, and only even positions are
                // compared with the dish type. For [5, 30, 7, 45], types 5 and 7 match and 30 and
                // 45 are never compared.
                for (int i = 0; i < ins._intValue.Count; i = i + 2)
                {
                    if(vd.type == ins._intValue[i])
                    {
                        flag = true;
                        break;
                    }
                }
                if (flag)
                {
                    lb_onMenu.text = "To Add";
                    spt_bg.color = Color.yellow;
                    status = 2;
                    bToAdd = true;
                    // In mode 1 a dish that is already pending sends its type at once, without
                    // waiting for a click.
                    if (mode > 0)
                    {
                        SendAddNewDishMsg();
                    }
                }
                else
                {
                    lb_onMenu.text = "new";
                    spt_bg.color = Color.green;
                }
            }
        }
        this.bOnMenu = bOnMenu;
        clickBehaviorMode = mode;
    }

    private void OnClick()
    {
        if (clickBehaviorMode == 0)
        {
            DishDetailFrame.currentShop = ReviewCompanyFrame.currentShop;
            DishDetailFrame.currentDish = data;
            App.Game.GUIFrameMgr.Active(GUIFrameID.DishDetailFrame);
        }
        else if (clickBehaviorMode == 1)
        {
            if (!bOnMenu)
            {
                // Only dishes not on the menu toggle. Each toggle sends the type again, so the
                // receiver gets one message per click in either direction.
                bToAdd = !bToAdd;
                if (bToAdd)
                {
                    lb_onMenu.text = "To Add";
                    spt_bg.color = Color.yellow;
                }
                else
                {
                    lb_onMenu.text = "new";
                    spt_bg.color = Color.green;
                }
                SendAddNewDishMsg();
            }
        }
    }

    //发送增加新菜品的增加减少，主要用于点击后立即写指令
    private void SendAddNewDishMsg()
    {
        QuickParamMsg msg = new QuickParamMsg("NewDishToBeAddedOnMenu");
        msg._int = data.type;
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }
}
