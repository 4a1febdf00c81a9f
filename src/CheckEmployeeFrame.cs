/*
 * Frame for one employee in which currentShop, currentEmployee and currentTitle decide a post
 * assignment. The select, show and hide messages are passed to the wrapper by method name.
 * EmployeeAssignShopMsg picks the target shop by id and hides the list. BtnAssignShopManagerMsg
 * first removes the employee from every chef and manager post in the company's shops, then gives
 * them the chosen post in currentShop. It then closes the frame and refreshes the shop browser.
 */
using UnityEngine;

public class CheckEmployeeFrame : GUIFrame
{
    /// <summary>
    /// Only the first frame built is kept here.
    /// </summary>
    public static CheckEmployeeFrame instance;
    
    public PBViewShop currentShop;
    public PBViewEmployee currentEmployee;
    /// <summary>
    /// Only 1 selects manager; any other value takes the chef branch.
    /// </summary>
    public int currentTitle; // 0: chef 1: manager

    public CheckEmployeeFrame(int id) : base(id)
    {
        if (instance == null)
        {
            instance = this;
        }

        needBlurScene = false;
        haveShowAnimation = false;
    }


    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseEmployeeMsg"), HandleCloseMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("SelectEmployeeMsg"), HandleSelectEmployeeMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("HideEmployeeShopMsg"), HandleHideEmployeeShopMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("EmployeeShowShopListMsg"), HandleEmployeeShowShopListMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("EmployeeAssignShopMsg"), HandleEmployeeAssignShopMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnAssignShopManagerMsg"), HandleBtnAssignShopManagerMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseEmployeeMsg"), HandleCloseMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("SelectEmployeeMsg"), HandleSelectEmployeeMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("HideEmployeeShopMsg"), HandleHideEmployeeShopMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("EmployeeShowShopListMsg"), HandleEmployeeShowShopListMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("EmployeeAssignShopMsg"), HandleEmployeeAssignShopMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnAssignShopManagerMsg"), HandleBtnAssignShopManagerMsg);
    }

    private void HandleCloseMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.CheckEmployeeFrame, false);
    }

    private void HandleSelectEmployeeMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        CallWapperFunction("RefreshEmployeeDetail", null);
    }

    private void HandleHideEmployeeShopMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        CallWapperFunction("HideShopList", null);
    }

    private void HandleEmployeeShowShopListMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        CallWapperFunction("ShowShopList", null);
    }

    private void HandleBtnAssignShopManagerMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // remove previous ship
        foreach (var shop in ((DataSysUser)App.Game.DataMgr.GetDataSys(DataSysID.User)).viewUser.myCompany.allShops)
        {
            // Clearing both posts in every shop first leaves the employee in only the new post.
            // For example, the chef of shop A made manager of shop B leaves A without a chef.
            if (shop.chef == currentEmployee)
            {
                shop.chef = null;
            }
            if (shop.manager == currentEmployee)
            {
                shop.manager = null;
            }
        }

        if (currentTitle == 1)
        {
            // The employee who is replaced gets shopId -1. If currentEmployee already held this
            // post, the loop above has already cleared it, so nobody is set to -1.
            if (currentShop.manager != null)
            {
                currentShop.manager.shopId = -1;
            }
            currentEmployee.shopId = currentShop.id;
            currentShop.manager = currentEmployee;
        }
        else
        {
            if (currentShop.chef != null)
            {
                currentShop.chef.shopId = -1;
            }
            currentEmployee.shopId = currentShop.id;
            currentShop.chef = currentEmployee;
        }

        // The frame is closed before ShopBrowserFrame redraws the shop detail with the new chef or
        // manager.
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.CheckEmployeeFrame, false);
        ShopBrowserFrame.Instance.RefreshShopDetail();
    }

    private void HandleEmployeeAssignShopMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // The message's _int is read as the id of the target shop.
        var qmsg = msg as QuickParamMsg;

        DataSysUser userData = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // Only the target shop changes here; the employee's shopId and the post itself are set by
        // BtnAssignShopManagerMsg.
        currentShop = userData.GetShop(qmsg._int);

        CallWapperFunction("HideShopList", null);

    }
}
