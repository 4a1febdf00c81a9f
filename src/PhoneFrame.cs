/*
 * Drives the phone screen of the game UI, covering the market, the shopping cart and the contacts
 * or chat pages. Named messages are hashed and bound to handlers in RegisterHandlers, and the same
 * names are unbound in UnRegisterHandlers. Each handler ignores its message while the frame is
 * inactive. Most handlers only forward to a named function through CallWapperFunction. Shared
 * state is the cart list purchaseItems, the selected friend and the static Instance. Checkout is
 * the one handler that computes a total, charges the user, delivers the goods to the current shop
 * and empties the cart.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhoneFrame : GUIFrame
{
    /// <summary>
    /// Each constructor call overwrites this, so it points at the most recently built PhoneFrame;
    /// HandlePhoneNPCDetailMsg reads selectedFriend through it.
    /// </summary>
    public static PhoneFrame Instance = null;
    /// <summary>
    /// Cart contents: checkout multiplies price by count for each entry and clears the list only
    /// after a successful purchase.
    /// </summary>
    public List<Market.goodsItem> purchaseItems = new List<Market.goodsItem>();
    public Market.goodsItem itemInCartToModify = null;      // 要修改购物车数量的那件物品
    public Sandbox.Character selectedFriend = null;      // 当前界面选中的好友

    // Use this for initialization
    public PhoneFrame(int id)
        : base(id)
    {
        Instance = this;
        needBlurScene = false;
        haveShowAnimation = false;
        needResBarType = ENeedResBarType.eNeed;
    }

    public override void Active()
    {
        base.Active();
        // 刷新原料配置预览
        var currWeek = App.Game.World.GetCurrentSeason();
        // Runs after base activation, so every activation rebuilds the ingredient goods from the
        // world's current season value.
        App.Game.Market.RefreshIngredientGoods(currWeek);
    }

    /// <summary>
    /// The handler list here is mirrored one to one in UnRegisterHandlers; a name added only here
    /// would stay bound after the frame unregisters.
    /// </summary>
    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        // 手机菜单消息
        mgr.RegisterHandler(SysUtil.StringToHash("BtnClosePhoneMsg"), this.HandleBtnClosePhoneMsg);

        // 购物界面消息
        mgr.RegisterHandler(SysUtil.StringToHash("MarketBuyItemMsg"), this.HandleMarketBuyItemMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("MarketClickItemMsg"), this.HandleMarketClickItemMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("MarketAddToCartMsg"), this.HandleMarketAddToCartMsg);
        // 购物车界面消息
        mgr.RegisterHandler(SysUtil.StringToHash("MarketShowCartMsg"), this.HandleMarketShowCartMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("MarketRemoveCartItemMsg"), this.HandleMarketRemoveCartItemMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("MarketAddCartItemCountMsg"), this.HandleMarketAddCartItemCountMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("MarketMinusCartItemCountMsg"), this.HandleMarketMinusCartItemCountMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("MarketChangeAddressMsg"), this.HandleMarketChangeAddressMsg);
        // 人脉界面消息
        mgr.RegisterHandler(SysUtil.StringToHash("PhoneCloseChatMsg"), this.HandlePhoneCloseChatMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("PhoneOpenChatMsg"), this.HandlePhoneOpenChatMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("PhoneOpenDateMsg"), this.HandlePhoneOpenDateMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("PhoneShowNPCDetailMsg"), this.HandlePhoneNPCDetailMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("SpeedUpDialogMsg"), this.HandleSpeedUpDialogMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("ChatAnswerMsg"), this.HandleChatAnswerMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnClosePhoneMsg"), this.HandleBtnClosePhoneMsg);

        // 购物界面消息
        mgr.UnRegisterHandler(SysUtil.StringToHash("MarketBuyItemMsg"), this.HandleMarketBuyItemMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("MarketClickItemMsg"), this.HandleMarketClickItemMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("MarketAddToCartMsg"), this.HandleMarketAddToCartMsg);
        // 购物车界面消息
        mgr.UnRegisterHandler(SysUtil.StringToHash("MarketShowCartMsg"), this.HandleMarketShowCartMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("MarketRemoveCartItemMsg"), this.HandleMarketRemoveCartItemMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("MarketAddCartItemCountMsg"), this.HandleMarketAddCartItemCountMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("MarketMinusCartItemCountMsg"), this.HandleMarketMinusCartItemCountMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("MarketChangeAddressMsg"), this.HandleMarketChangeAddressMsg);
        // 人脉界面消息
        mgr.UnRegisterHandler(SysUtil.StringToHash("PhoneCloseChatMsg"), this.HandlePhoneCloseChatMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("PhoneOpenChatMsg"), this.HandlePhoneOpenChatMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("PhoneOpenDateMsg"), this.HandlePhoneOpenDateMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("PhoneShowNPCDetailMsg"), this.HandlePhoneNPCDetailMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("SpeedUpDialogMsg"), this.HandleSpeedUpDialogMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ChatAnswerMsg"), this.HandleChatAnswerMsg);
    }

    void HandleSpeedUpDialogMsg(GUIMsg msg)
    {
        // Every handler starts with this guard, so messages that arrive while the frame is
        // inactive are dropped rather than queued.
        if (!IsActive)
            return;
        CallWapperFunction("SpeedUpDialog");
    }

    void HandleChatAnswerMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        QuickParamMsg newMsg = msg as QuickParamMsg;
        // The sender must post a QuickParamMsg; any other message type makes the as-cast yield
        // null and reading _int throws.
        CallWapperFunction("DoAnswer", newMsg._int);
    }

    void HandlePhoneCloseChatMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        CallWapperFunction("CloseChat");
    }

    void HandlePhoneOpenChatMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        CallWapperFunction("OpenChat");
    }

    void HandlePhoneOpenDateMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        DataSysUser sys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // A date already arranged today blocks opening the date page; the toast names the partner
        // from datingInfoStr and the handler stops.
        if (sys.viewUser.bDatingWithSomeone)
        {
            UIUtil.ShowToast($"今天已和{sys.viewUser.datingInfoStr}见面了");
            return;
        }

        CallWapperFunction("OpenDate");
    }

    void HandlePhoneNPCDetailMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        // A friend must already be selected before this message arrives; the character is looked
        // up by ID and handed to the detail frame through its static info field before that frame
        // is activated.
        int characterID = Instance.selectedFriend.characterID;
        CityBlockNPCDetailFrame.info = App.Game.World.GetCharacterByID(characterID);
        App.Game.GUIFrameMgr.Active(GUIFrameID.CityBlockNPCDetailFrame);
        // Tab switching is turned off while the detail frame is shown.
        EnableTabChange(false);
    }

    public void EnableTabChange(bool bEnable)
    {
        CallWapperFunction("EnableTabChange", bEnable);
    }

    void HandleMarketChangeAddressMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        var sys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // The shop list opens only with two or more shops; a count of 1, or 0, shows the toast
        // instead.
        if (sys.viewUser.myCompany.allShops.Count > 1)
            CallWapperFunction("ShowShopList");
        else
            UIUtil.ShowToast("您只有这一家店铺哦");
    }

    void HandleBtnClosePhoneMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        // The phone is deactivated first, then the previous frame is restored; when AcitveRestore
        // returns false the main UI is activated with its buttons shown.
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.PhoneFrame, false);
        if (!App.Game.GUIFrameMgr.AcitveRestore())
        {
            MainUIFrame.Instance.ShowButtons(true);
            App.Game.GUIFrameMgr.Active(GUIFrameID.MainUIFrame);
        }

    }

    // 从购物车中移除当前选中的物品项
    void HandleMarketRemoveCartItemMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        CallWapperFunction("RemoveCartItem");
    }

    void HandleMarketAddCartItemCountMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        CallWapperFunction("AddCartItemCount");
    }

    void HandleMarketMinusCartItemCountMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        CallWapperFunction("MinusCartItem");
    }

    void HandleMarketAddToCartMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        CallWapperFunction("RefreshMarketPage");
    }

    // 显示购物车
    void HandleMarketShowCartMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        // 将最新的购物车信息同步给js
        CallWapperFunction("ShowCart");
    }

    // 购物车结账
    void HandleMarketBuyItemMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        // An empty cart stops here with a toast, before any money is checked.
        if (purchaseItems.Count == 0)
        {
            UIUtil.ShowToast("您还没有挑选想买的物品");
            return;
        }

        // Sum of price times count, in int: items priced 5 with count 3 and 12 with count 1 give
        // 15 + 12 = 27.
        int totalPrice = 0;
        foreach (var goods in purchaseItems)
            totalPrice += (goods.price * goods.count);
        var sys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // When the check fails the handler returns before charging, and the cart is left as it
        // was.
        if (!sys.CheckEnoughMoney(totalPrice))
            return;
         
        sys.CostMoney(totalPrice);
        UIUtil.ShowToast("购买成功！货物马上配送");
        // 获取当前门店，进货进门店
        var bs = App.Game.GameStateMgr.ActiveState as BuildState;
        // Goods go to currentShop of the active BuildState; the cart is cleared only after
        // BuyItems has received the full list.
        sys.BuyItems(bs.currentShop, purchaseItems, true);
        purchaseItems.Clear();
        // 刷新最新价格
        CallWapperFunction("RefreshSummary");
    }

    // 点击商品项
    void HandleMarketClickItemMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // The click message's contents are not read here; it only opens BuyItemFrame.
        App.Game.GUIFrameMgr.Active(GUIFrameID.BuyItemFrame);

    }

    public override void OnActivated()
    {
        base.OnActivated();
        // The guide is advanced only when newbie guidance is running and the world is in year 1,
        // month 1; otherwise activation does nothing beyond the base call.
        if (App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1)
        {
            CallWapperFunction("PendingDoNextNBStep");
            return;
        }
    }
}
