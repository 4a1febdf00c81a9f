/*
 * Controls the kitchen screen. It shares selection state with ShopKitchenWrapper through the
 * static Instance. The wrapper writes selectedViewEquipment and newEquipmentToBuy when the player
 * clicks, and the upgrade handler reads them to buy or upgrade through DataSysUser. The click
 * handlers forward slot ids to wrapper methods by name and play feedback sounds. During year 1,
 * month 1 of the newbie guide, both closing and activating the screen advance the guide.
 */
using UnityEngine;


public class ShopKitchenFrame: GUIFrame
{
    public static ShopKitchenFrame Instance;
    /// <summary>
    /// This is the owned equipment picked in the equipment panel. Null means no owned equipment is
    /// selected.
    /// </summary>
    public PBViewShopEquipment selectedViewEquipment;
    /// <summary>
    /// This is the equipment type id offered for purchase. The wrapper sets it to 0 when an
    /// ingredient slot is clicked, which disables the buy branch.
    /// </summary>
    public int newEquipmentToBuy;

    public ShopKitchenFrame(int id): base(id)
    {
        if (Instance == null) {
            Instance = this;
        }

        needBlurScene = false;
        haveShowAnimation = false;
        needResBarType = ENeedResBarType.eNeed;
        bResBarHasReturnBtn = true;
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler((ushort)SysUtil.StringToHash("CloseUIMsg"), HandleBtnCloseShopMsg);
        mgr.RegisterHandler((ushort)SysUtil.StringToHash("ClickKitchenIngredientItemMsg"), HandleClickKitchenSlotMsg);
        mgr.RegisterHandler((ushort)SysUtil.StringToHash("ClickKitchenEquipmentItemMsg"), HandleClickEquipmentMsg);
        mgr.RegisterHandler((ushort)SysUtil.StringToHash("ShopKitchenClickAtSpaceMsg"), HandleClickAtSpaceMsg);
        mgr.RegisterHandler((ushort)SysUtil.StringToHash("ClickIngredient2ChooseItemMsg"), HandleClickIngredient2ChooseItemMsg);
        mgr.RegisterHandler((ushort)SysUtil.StringToHash("UpgradeKitchenEquipmentMsg"), HandleUpgradeKitchenItemMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler((ushort)SysUtil.StringToHash("CloseUIMsg"), HandleBtnCloseShopMsg);
        mgr.UnRegisterHandler((ushort)SysUtil.StringToHash("ClickKitchenIngredientItemMsg"), HandleClickKitchenSlotMsg);
        mgr.UnRegisterHandler((ushort)SysUtil.StringToHash("ClickKitchenEquipmentItemMsg"), HandleClickEquipmentMsg);
        mgr.UnRegisterHandler((ushort)SysUtil.StringToHash("ShopKitchenClickAtSpaceMsg"), HandleClickAtSpaceMsg);
        mgr.UnRegisterHandler((ushort)SysUtil.StringToHash("ClickIngredient2ChooseItemMsg"), HandleClickIngredient2ChooseItemMsg);
        mgr.UnRegisterHandler((ushort)SysUtil.StringToHash("UpgradeKitchenEquipmentMsg"), HandleUpgradeKitchenItemMsg);
    }

    void HandleBtnCloseShopMsg(GUIMsg msg)
    {
        if (!IsActive) {
            return;
        }
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.ShopKitchenFrame, false);
        App.Game.GUIFrameMgr.IsActive(GUIFrameID.ShopBrowserFrame);
        // The guide is advanced only while it is running and the world is at year 1, month 1.
        if (App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1) {
            App.Game.NewbieGuideMgr.NextStep();
        }
    }

    void HandleClickKitchenSlotMsg(GUIMsg msg)
    {
        if (!IsActive) {
            return;
        }
        // The message must be a QuickParamMsg carrying the slot id in _int. Ingredient slot ids
        // encode kind * 10 + 1-based index, so 23 means the third fruit slot.
        QuickParamMsg paramMsg = msg as QuickParamMsg;
        int slotID = paramMsg._int;
        Logger.Log("click at " + slotID);
        CallWapperFunction("OnClickAtIngredientSlot", slotID);
        App.SndMgr.Play("snd_click");
    }

    void HandleClickEquipmentMsg(GUIMsg msg)
    {
        if (!IsActive) {
            return;
        }
        QuickParamMsg paramMsg = msg as QuickParamMsg;
        int slotID = paramMsg._int;
        Logger.Log("click at " + slotID);
        CallWapperFunction("OnClickAtEquipment", slotID);
    }

    void HandleClickAtSpaceMsg(GUIMsg msg)
    {
        if (!IsActive) {
            return;
        }
        CallWapperFunction("OnClickAtISpace");
        App.SndMgr.Play("snd_inactiveTap");
    }

    void HandleClickIngredient2ChooseItemMsg(GUIMsg msg)
    {
        if (!IsActive) {
            return;
        }
        QuickParamMsg paramMsg = msg as QuickParamMsg;
        int newIngredientTyp = paramMsg._int;
        Logger.Log("select ingredient " + newIngredientTyp);
        CallWapperFunction("OnSelectNewIngredient", newIngredientTyp);
        App.SndMgr.Play("snd_hint");
    }

    void HandleUpgradeKitchenItemMsg(GUIMsg msg)
    {
        if (!IsActive) {
            return;
        }
        DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // With no owned equipment selected, the button buys newEquipmentToBuy if it is above 0.
        // Otherwise it does nothing. In either case the handler returns before the upgrade path.
        if (selectedViewEquipment == null) {
            if (newEquipmentToBuy > 0) {
                if (dataSysUser.BuyNewEquipment(newEquipmentToBuy)) {
                    App.SndMgr.Play("snd_upgrade");
                    CallWapperFunction("InitIngredients");
                }
            }
            return;
        }
        // The requested level is one above the current level, so an owned level-2 item asks for
        // level 3. A success plays the upgrade sound and repaints the slots.
        if (dataSysUser.UpgradeEquipment(selectedViewEquipment.type, selectedViewEquipment.level + 1)) {
            App.SndMgr.Play("snd_upgrade");
            CallWapperFunction("InitIngredients");
        }
        CallWapperFunction("InitIngredients");
    }

    public override void OnActivated()
    {
        base.OnActivated();
        // The guide step is not advanced here. The wrapper is asked to advance it after a delay.
        if (App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1) {
            CallWapperFunction("PendingDoNextNBStep");
            return;
        }
    }
}
