/*
 * Shop entry in a list. Init stores the shop index and highlights index 0, and Refresh highlights
 * whichever index is selected. A click sends the index to select the shop or, while the employee
 * check frame is active, to assign an employee to it.
 */
using UnityEngine;

public class ShopBrowseItem : MonoBehaviour
{
    public UISprite selectedBg;
    public UILabel shopName;

    private int shopIdx = 0;



	public void Init(string name, int id)
	{
        this.shopIdx = id;
		this.shopName.text = name;
        // Index 0 selects itself through OnClick here and again in Start, except while the
        // employee check frame is open.
        if(id == 0)
        {
            this.selectedBg.enabled = true;
            if(!App.Game.GUIFrameMgr.IsActive(GUIFrameID.CheckEmployeeFrame))
            {
                OnClick();
            }
        }
        else
        {
            this.selectedBg.enabled = false;
        }
	}

    private void Start()
    {
        if(this.shopIdx == 0 && !App.Game.GUIFrameMgr.IsActive(GUIFrameID.CheckEmployeeFrame))
        {
            OnClick();
        }
    }

	private void OnClick()
    {
		string msgName = "BtnSelectShopMsg";
		if(App.Game.GUIFrameMgr.IsActive(GUIFrameID.CheckEmployeeFrame))
		{
            msgName = "EmployeeAssignShopMsg";
		}

		QuickParamMsg msg = new QuickParamMsg(msgName);
		msg._int = shopIdx;
		App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }


	public void Refresh(int selectedShopIdx)
	{
		if (this.shopIdx == selectedShopIdx)
		{
			this.selectedBg.enabled = true;
		}
		else
		{
			this.selectedBg.enabled = false;
		}
	}

}
