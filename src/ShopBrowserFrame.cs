/*
 * Runs the shop browser window in the build screen, which tracks one selected shop and turns
 * button and UI messages into actions on it. Active seeds the selection from the build state's
 * current shop, and the select handler can later swap it for any shop of the player's company by
 * index. Handlers then read that selection to move the player there, start a battle for it, refill
 * its storage, run a daily operation, craft a dish from its ingredients, or open child frames.
 * Two-step actions keep their pending data in fields between showing a confirm dialog and its
 * callback. Every handler returns at once when the frame is not active.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

public class ShopBrowserFrame : GUIFrame {

	/// <summary>
	/// Set by the first constructed frame only; the handlers reach the selected shop through it as
	/// well as through the private field.
	/// </summary>
	public static ShopBrowserFrame Instance;

    /// <summary>
    /// Reset to 0 each time the frame closes.
    /// </summary>
    public int startPageIndex;

    public ShopBrowserFrame( int id ) : base (id)
    {
        // A later instance leaves this static pointing at the first one.
        if (Instance == null)
            Instance = this;
        needBlurScene = false;
        haveShowAnimation = true;
        bFadeBeforeActive = false;
        needResBarType = ENeedResBarType.eNotNeed;
    }

    public override void Active()
    {
        base.Active();
        // Opening the browser always starts on the shop the player is currently in, read from the
        // active BuildState.
        var buildState = (App.Game.GameStateMgr.ActiveState as BuildState);
        currentSelectedShop = buildState.currentShop;
    }

    public override void DeActive()
    {
        base.DeActive();
        // Clears the page index so a page chosen earlier does not carry over to the next opening.
        startPageIndex = 0;
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnSelectShopMsg"), HandleBtnSelectShopMsg);
        mgr.RegisterHandler( SysUtil.StringToHash("BtnGotoShopMsg"), HandleGotoShopMsg ); 
        mgr.RegisterHandler(SysUtil.StringToHash("BtnStarsHelpMsg"), HandleShowStarsHelpMsg); 
        mgr.RegisterHandler(SysUtil.StringToHash("BtnViewShopKitchenMsg"), HandleBtnViewShopKitchenMsg); 
        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseShopMsg"), HandleBtnCloseShopMsg); 
        mgr.RegisterHandler(SysUtil.StringToHash("BtnCheckShopMenuMsg"), HandleBtnCheckShopMenuMsg); 
        mgr.RegisterHandler(SysUtil.StringToHash("BtnCheckShopHistoryMsg"), HandleBtnCheckShopHistoryMsg); 
        mgr.RegisterHandler(SysUtil.StringToHash("BtnStartShopMsg"), HandleBtnStartShopMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnStartShopHistoricInstanceMsg"), HandleBtnStartShopHistoricInstanceMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnShopCreateItemMsg"), HandleBtnShopCreateItemMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("ShowShopManagerMsg"), HandleShowShopManagerMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("ShowShopChefMsg"), HandleShowShopChefMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("DoShopAdvertiseMsg"), HandleBtnDoShopAdvertiseMsg);
        // The message name and handler name differ here: this message is the crafting attempt.
        mgr.RegisterHandler(SysUtil.StringToHash("ShopTry2CreateItem"), HandleTry2CreateCloseMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("ShopGo2MarketMsg"), HandleGo2MarketMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("ShopUpgradeStorageMsg"), HandleUpgradeStorageMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("ShopBuyAllFullMsg"), HandleBuyAllFullMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("ShopSwitchMenuMsg"), HandleSwitchMenuMsg);
	
    }
    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnSelectShopMsg"), HandleBtnSelectShopMsg);
        mgr.UnRegisterHandler( SysUtil.StringToHash("BtnGotoShopMsg"), HandleGotoShopMsg ); 
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnStarsHelpMsg"), HandleShowStarsHelpMsg); 
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnViewShopKitchenMsg"), HandleBtnViewShopKitchenMsg); 
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseShopMsg"), HandleBtnCloseShopMsg); 
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCheckShopMenuMsg"), HandleBtnCheckShopMenuMsg); 
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCheckShopHistoryMsg"), HandleBtnCheckShopHistoryMsg); 
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnStartShopMsg"), HandleBtnStartShopMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnStartShopHistoricInstanceMsg"), HandleBtnStartShopHistoricInstanceMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnShopCreateItemMsg"), HandleBtnShopCreateItemMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ShowShopManagerMsg"), HandleShowShopManagerMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ShowShopChefMsg"), HandleShowShopChefMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("DoShopAdvertiseMsg"), HandleBtnDoShopAdvertiseMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ShopTry2CreateItem"), HandleTry2CreateCloseMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ShopGo2MarketMsg"), HandleGo2MarketMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ShopUpgradeStorageMsg"), HandleUpgradeStorageMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ShopBuyAllFullMsg"), HandleBuyAllFullMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ShopSwitchMenuMsg"), HandleSwitchMenuMsg);
	
    }

    void HandleShowShopManagerMsg( GUIMsg msg )
    {
        if (!IsActive)
            return;
        // The employee frame's fields are filled before it is activated; title 1 marks the manager
        // view, while the chef handler below uses 2.
        CheckEmployeeFrame.instance.currentEmployee = currentSelectedShop.manager;
        CheckEmployeeFrame.instance.currentShop = currentSelectedShop;
        CheckEmployeeFrame.instance.currentTitle = 1;
        App.Game.GUIFrameMgr.Active(GUIFrameID.CheckEmployeeFrame);
    }

    void HandleShowShopChefMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        CheckEmployeeFrame.instance.currentEmployee = currentSelectedShop.chef;
        CheckEmployeeFrame.instance.currentShop = currentSelectedShop;
        CheckEmployeeFrame.instance.currentTitle = 2;
        App.Game.GUIFrameMgr.Active(GUIFrameID.CheckEmployeeFrame);
    }

    void HandleBtnShopCreateItemMsg( GUIMsg msg )
    {
        if (!IsActive)
            return;
        App.Game.GUIFrameMgr.Active(GUIFrameID.ShopCreateItemFrame);
    }

    void HandleBtnSelectShopMsg( GUIMsg msg )
    {
        if (!IsActive)
            return;
        var quickMsg = msg as QuickParamMsg;
        // The int parameter is an index into the company's shop list, not a shop id.
        int shopIdx = quickMsg._int;
        var dataSysUser = (App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser);
        currentSelectedShop = dataSysUser.viewUser.myCompany.allShops[shopIdx];
        // The index is kept because HandleGotoShopMsg writes it back to the company as the current
        // shop index.
        currentSelectShopIdx = shopIdx;
        if (currentSelectedShop == null)
        {
            Logger.LogError("错误！无法找到店铺，编号" + shopIdx);
        }
        CallWapperFunction("OnShopSelected", shopIdx);
    }

    void HandleShowStarsHelpMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        CallWapperFunction("ShowStarsHelp", null);
    }

    void HandleGotoShopMsg( GUIMsg msg )
    {
        if (!IsActive)
            return;

        var buildState = (App.Game.GameStateMgr.ActiveState as BuildState);
        var dataSysUser = (App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser);
        // Reference comparison: choosing the shop the player already stands in only shows a toast
        // and changes nothing.
        if (buildState.currentShop == currentSelectedShop)
        {
            UIUtil.ShowToast( "你已经在这里了");
            return;
        }
        buildState.currentShop = currentSelectedShop;
        // Uses the index saved by the last select message, so it matches currentSelectedShop only
        // after a shop has been selected here.
        dataSysUser.viewUser.myCompany.currentShopIdx = currentSelectShopIdx;

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.ShopBrowserFrame, false);
        // The main UI stays open under the browser and sets its shop label when made: it is made again.
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.MainUIFrame, false);
        App.Game.GUIFrameMgr.Active(GUIFrameID.MainUIFrame);
        UIUtil.ShowToast( "抵达 " + currentSelectedShop.name);
    }

    void HandleBtnStartShopMsg( GUIMsg msg )
    {
        if (!IsActive)
            return;

        var dataSysUser = (App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser);
        // CostStemina returns false when the point cannot be spent; then nothing happens and the
        // browser stays open.
        if (dataSysUser.CostStemina(1))
        {
            // The battle reads its type and shop from these statics, so they are set before the
            // switch is scheduled.
            BattleState.currentBattleType = BattleState.BattleType.BattleType_Daily;
            BattleState.currentShop = currentSelectedShop;
            App.Game.GUIFrameMgr.DeActive(GUIFrameID.ShopBrowserFrame, false);
            UIUtil.DarkScreenByScreenAnim();
            // The one-second timer lets the darkening animation play before SwithToBattleAfterTime
            // changes state.
            App.TimeClock.SetTimer(1f, SwithToBattleAfterTime);
        }
    }

    void HandleBtnStartShopHistoricInstanceMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        var dataSysUser = (App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser);
        if (dataSysUser.CostStemina( 1))
        {
            //花费一点体力切换场景
            App.Game.GUIFrameMgr.DeActive(GUIFrameID.ShopHistoryFrame, false);
            // The string parameter names the historic instance, stored below for the re-enter
            // battle type.
            string name = (msg as QuickParamMsg)._string;
            int shopId = Instance.SelectedShop.id;
            Logger.Log("开启历史关卡 " + shopId + " : " + name);

            BattleState.currentBattleType = BattleState.BattleType.BattleType_Daily_ReEnter;
            BattleState.currentShop = Instance.SelectedShop;
            BattleState.dailyReEnterInstance_name = name; 
            App.Game.GUIFrameMgr.DeActive(GUIFrameID.ShopBrowserFrame, false);
            UIUtil.DarkScreenByScreenAnim();
            App.TimeClock.SetTimer(1f, SwithToBattleAfterTime);
        }
    }

    /// <summary>
    /// Timer callback for both battle start handlers.
    /// </summary>
    void SwithToBattleAfterTime()
    {
        BuildState.SwitchToBattleState();
    }

    void HandleBtnViewShopKitchenMsg( GUIMsg msg )
    {
        if (!IsActive)
            return;
        // The guide advances only while it is running in the first month of the first in-game
        // year.
        if (App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1)
        {
            //第二步：看后厨的第一步
            App.Game.NewbieGuideMgr.NextStep();
        }

        App.Game.GUIFrameMgr.Active(GUIFrameID.ShopKitchenFrame);
    }

    void HandleBtnCloseShopMsg( GUIMsg msg )
    {
        if (!IsActive)
            return;
        // Clears the selection before closing so a stale shop is not kept while the browser is
        // hidden.
        currentSelectedShop = null;
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.ShopBrowserFrame, false);

        // The main UI's buttons are shown again only if that frame is still open.
        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame))
        {
            MainUIFrame.Instance.ShowButtons(true);
        }

        if (App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1)
        {
            App.Game.NewbieGuideMgr.NextStep();
        }
    }

    void HandleGo2MarketMsg( GUIMsg msg )
    {
        if (!IsActive)
            return;

        // StoreFrame is called only when the instance detail frame is open, before the browser
        // closes and the phone frame opens.
        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.InstanceDetail))
            App.Game.GUIFrameMgr.StoreFrame();

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.ShopBrowserFrame, false);
        App.Game.GUIFrameMgr.Active(GUIFrameID.PhoneFrame);
    }

    void HandleUpgradeStorageMsg( GUIMsg msg )
    {
        if (!IsActive)
            return;

        // The upgrade frame gets the storage object id and the shop's current storage level before
        // it is activated.
        UpgradeObjFrame.instance.SetObjectInfo(GameConfig.storageObjectId, Instance.SelectedShop.storageLv);
        App.Game.GUIFrameMgr.Active(GUIFrameID.UpragdeObjFrame);
    }

    /// <summary>
    /// Pending refill price kept between HandleBuyAllFullMsg and its confirm callback.
    /// </summary>
    private int storageBuyAllTotalPrice;
    void HandleBuyAllFullMsg( GUIMsg msg )
    {
        if (!IsActive)
            return;

        //计算所有原料补满总共需要的价格
        //如果处于满库存状态，不需要继续购买
        int totalPrice = 0;

        // Only ingredients of kind 1, 2 or 3 count; each one below capacity is priced for the
        // missing amount at its level's base price. Example: capacity 50, count 30, basePrice 4
        // gives 20 × 4 = 80 added to the total.
        int capacity = Instance.SelectedShop.storageCapacity;
        foreach (var ing in Instance.SelectedShop.ingredients)
        {
            IngredientConfig cfg = App.Game.GDHolder.GetIngredientConfig(ing.type);
            if (cfg.kind == 1
             || cfg.kind == 2
             || cfg.kind == 3)
            {
                 if (ing.count < capacity)
                {
                    //计算总价
                    int buyCount = capacity - ing.count;
                    var objConfig = App.Game.GDHolder.GetObjectLevelConfig(ing.type, ing.level);
                    int price = buyCount * objConfig.basePrice;
                    totalPrice += price;
                }
            }
        }

        // A zero total means every counted ingredient is already at or above capacity.
        if (totalPrice==0)
        {
            UIUtil.ShowToast("没有需要补充的货物哦");
            return;
        }

        DataSysUser dataUser = (App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser);
        // Cash is checked before the dialog, so the dialog is only offered when the whole refill
        // is affordable.
        if (dataUser.viewUser.myCompany.cash < totalPrice)
        {
            UIUtil.ShowToast("所有原料补满总共需要花费 " + totalPrice + " 您没有足够的资金");
            return;
        }

        // Stored before the dialog opens because OnBuyAllFullConfim charges this field, not a
        // recomputed sum.
        storageBuyAllTotalPrice = totalPrice;
        UIUtil.ShowCommonDialog("所有原料补满总共需要花费 " + totalPrice + ", 是否继续？", OnBuyAllFullConfim,OnBuyAllFullCancel);
    }

    void OnBuyAllFullConfim()
    {
        DataSysUser dataUser = (App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser);
        // Charges the amount priced when the dialog was shown.
        dataUser.CostMoney(storageBuyAllTotalPrice);

        // Uses the same kind and capacity rules as the pricing loop, so exactly the priced
        // ingredients are raised to capacity; counts already above capacity are left alone.
        int capacity = Instance.SelectedShop.storageCapacity;
        foreach (var ing in Instance.SelectedShop.ingredients)
        {
            IngredientConfig cfg = App.Game.GDHolder.GetIngredientConfig(ing.type);
            if (cfg.kind == 1
             || cfg.kind == 2
             || cfg.kind == 3)
            {
                if (ing.count < capacity)
                {
                   ing.count = capacity;
                }
            }
        }

        UIUtil.ShowToast("所有原料已经补满");
        // Both the browser's storage page and any listener of RefreshStorageMsg redraw with the
        // new counts.
        CallWapperFunction("InitStorage", null);
        QuickParamMsg storageMsg = new QuickParamMsg("RefreshStorageMsg");
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(storageMsg);
    }

    void OnBuyAllFullCancel()
    {

    }

    void HandleBtnCheckShopMenuMsg( GUIMsg msg ) 
    {
        if (!IsActive)
            return;
        // This guide step additionally needs day 5 of that first month.
        if (App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1 && App.Game.World.Day == 5)
        {
            App.Game.NewbieGuideMgr.NextStep();
        }

        App.Game.GUIFrameMgr.Active(GUIFrameID.ShopMenuFrame);
    }

    void HandleBtnCheckShopHistoryMsg( GUIMsg msg )
    {
        if (!IsActive)
            return;
        App.Game.GUIFrameMgr.Active(GUIFrameID.ShopHistoryFrame);
    }

    void HandleSwitchMenuMsg( GUIMsg msg )
    {
        if (!IsActive)
            return;
        CallWapperFunction("SwitchMenu", null);
    }

    public void RefreshShopDetail()
    {
        CallWapperFunction("RefreshShopDetail", null);
    }

#region "ShopEffect" 

    /// <summary>
    /// True only when the stored operation date equals today's world date on all three fields.
    /// Example: last run on 3/2/1 and today 3/2/1 gives true; today 4/2/1 gives false.
    /// </summary>
    public bool IsShopOperationDone()
    {
        if (Instance.SelectedShop.lastAdvDay == App.Game.World.Day
         && Instance.SelectedShop.lastAdvMonth == App.Game.World.Month
         && Instance.SelectedShop.lastAdvYear == App.Game.World.Year)
            return true; // already done.
        return false;
    }

    /// <summary>
    /// Pending operation kept between the confirm dialog and OnShopOperationConfirm.
    /// </summary>
    public OperationConfig selectedOperationCfg;
    void HandleBtnDoShopAdvertiseMsg( GUIMsg msg )
    {
        if (!IsActive)
            return;
        
        // Limits operations to one per in-game day per shop, using the date written by
        // OnShopOperationConfirm.
        if (IsShopOperationDone())
        {
            UIUtil.ShowToast("今天已经做过了哦");
            return;
        }

        // The int parameter is an operation config id.
        int operationId = (msg as QuickParamMsg)._int;
        OperationConfig cfg = App.Game.GDHolder.GetShopOperationConfig(operationId);
        selectedOperationCfg = cfg;
        UIUtil.ShowCommonDialog(GameConfig.highLightColorCode + cfg.name 
                                    + "[-]会" + cfg.desc + "  花费" + GameConfig.highLightColorCode + cfg.costValue 
                                    + "[-], 确定执行么？", OnShopOperationConfirm, OnShopOperationCancel);
    }

    private void OnShopOperationConfirm()
    {
        var dataSysUser = (App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser);

        // If the money check fails, nothing is charged and the date is not recorded, so another
        // try is allowed the same day.
        if (!dataSysUser.CheckEnoughMoney(selectedOperationCfg.costValue))
        {
            return;
        }

        dataSysUser.CostMoney( selectedOperationCfg.costValue);
        //直接添加广告
        Instance.SelectedShop.AddEffect( selectedOperationCfg, 1);
        CallWapperFunction("ShowAdvEffect", selectedOperationCfg.effectType);

        //更新并保存广告日期
        Instance.SelectedShop.lastAdvDay = App.Game.World.Day;
        Instance.SelectedShop.lastAdvMonth = App.Game.World.Month;
        Instance.SelectedShop.lastAdvYear = App.Game.World.Year;
    }
    private void OnShopOperationCancel()
    {

    }
#endregion

#region "ShopCreateItem"
    void HandleTry2CreateCloseMsg( GUIMsg msg)
    {
        // ShopCreateItemFrame, open over this frame, makes the drink itself.
        if (!IsActive || App.Game.GUIFrameMgr.IsActive(GUIFrameID.ShopCreateItemFrame))
            return;
        // The int parameter is a dish config id.
        int dishId = (msg as QuickParamMsg)._int;

        //尝试制作， 如果材料不够的话飘字， 并且不制作
        var dishCfg = App.Game.GDHolder.GetDishConfig(dishId);
        List<int> neededIngredients = new List<int>();
        bool isLackIngredient = false;
        int lackItemID = 0;
        // Steps with ingredient id 0 or less are skipped. A step whose ingredient is kind 4 is
        // looked up as a semi-dish and its own positive steps are checked in its place. When a
        // shortage is inside a semi-dish, the id recorded for the toast is the outer step's id.
        foreach (var step in dishCfg.steps)
        {
            if (step.ingredientID > 0)
            {
                if (App.Game.GDHolder.GetIngredientConfig(step.ingredientID).kind == 4)
                {
                    var semiCfg = App.Game.GDHolder.GetSemiDishConfig(step.ingredientID);
                    for (int i = 0; i < semiCfg.steps.Count; i++)
                    {
                        var semiStep = semiCfg.steps[i];
                        if (semiStep.ingredientID > 0)
                        {
                            neededIngredients.Add(semiStep.ingredientID);

                            var ret = IsIngredientUsedUp(semiStep.ingredientID);
                            if (ret)
                            {
                                isLackIngredient = true;
                                lackItemID = step.ingredientID;
                            }
                        }
                    }
                }
                else
                {
                    neededIngredients.Add(step.ingredientID);
                    var ret = IsIngredientUsedUp(step.ingredientID);
                    if (ret)
                    {
                        isLackIngredient = true;
                        lackItemID = step.ingredientID;
                    }
                }

            }
        }

        // Every ingredient is checked before any is consumed, so a failed attempt leaves stock
        // unchanged. If several are short, the toast names the last one found.
        if (isLackIngredient)
        {
            var ingConfig = App.Game.GDHolder.GetIngredientConfig(lackItemID);
            UIUtil.ShowToast("缺少原料 " + ingConfig.name);
            return;
        }

        // Each occurrence in the list is charged once, so an ingredient used by two steps loses
        // two units.
        foreach (int ingredientID in neededIngredients)
        {
            CostIngredient(ingredientID);
        }

        //添加货物到包裹里
        int bagItemId = App.Game.GDHolder.GetBagItemIdByParam( dishId);
        var dataSysUser = (App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser);
        dataSysUser.viewUser.myCharacter.AddItemInBag( bagItemId, 1);
        UIUtil.ShowToast( "做好了1个 " + dishCfg.name);
    }

    /// <summary>
    /// Returns true only when the first matching shop entry has a count of 0 or less, and in that
    /// case clamps a negative count back to 0. A positive count or no matching entry returns false.
    /// </summary>
    private bool IsIngredientUsedUp(int ingredientID)
    {
        // The same id is skipped in CostIngredient, so it is never reported short and never
        // consumed.
        if (ingredientID == 32038) //不限库存的原料
        {
            return false;
        }
        bool canUse = false;
        for (int i = 0; i < Instance.SelectedShop.ingredients.Count; i++)
        {
            var ing = Instance.SelectedShop.ingredients[i];
            if (ing.type == ingredientID)
            {
                if (ing.count > 0)
                {
                    break;
                }
                else
                {
                    ing.count = 0;
                    canUse = true;
                    break;
                }
            }
        }
        return canUse;
    }

    /// <summary>
    /// Subtracts one from the first shop entry of this type only; if no entry matches, nothing
    /// changes.
    /// </summary>
    private void CostIngredient(int ingredientID)
    {
        if (ingredientID == 32038)
        {
            return;
        }
        for (int i = 0; i < Instance.SelectedShop.ingredients.Count; i++)
        {
            var ing = Instance.SelectedShop.ingredients[i];
            if (ing.type == ingredientID)
            {
                ing.count -= 1;
                return;
            }
        }
    }
#endregion
    /// <summary>
    /// Lets other code rebuild the storage page while the browser is open.
    /// </summary>
    public void RefreshStoragePage()
    {
        CallWapperFunction("InitStorage", null);
    }

    #region "Member"
    private PBViewShop currentSelectedShop = null;
    /// <summary>
    /// Set only by HandleBtnSelectShopMsg, never by Active or the setter below.
    /// </summary>
    private int currentSelectShopIdx;

    /// <summary>
    /// Reads and writes the same field Active and the handlers use, so code setting it changes
    /// which shop every handler acts on.
    /// </summary>
    public PBViewShop SelectedShop
    {
        get
        {
            return currentSelectedShop;
        }
        set
        {
            currentSelectedShop = value;
        }
    }
    #endregion

    public override void OnActivated()
    {
        base.OnActivated();
        // During the first-month guide the frame only forwards a pending guide step to its
        // wrapper; the return skips nothing after it.
        if (App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1)
        {
            CallWapperFunction("PendingDoNextNBStep", null);
            return;
        }
    }
}
