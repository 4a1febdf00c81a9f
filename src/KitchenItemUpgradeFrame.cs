/*
 * Holds the data of the modal kitchen-object upgrade dialog. The caller fills itemId, itemName,
 * itemLevel and the current and next level configs, then calls Refresh, which forwards to the
 * wrapper's Refresh to redraw from these fields. Both the close and confirm buttons only
 * deactivate the frame here.
 */
using UnityEngine;

public class KitchenItemUpgradeFrame : GUIFrame
{
    private static KitchenItemUpgradeFrame instance;

    public int itemId;
    public string itemName;
    /// <summary>
    /// The current level; the dialog shows an upgrade from this level to one above it.
    /// </summary>
    public int itemLevel;
    public ObjectLevelConfig nextLevelConfig;
    public ObjectLevelConfig curLevelConfig;
    public KitchenItemUpgradeFrame(int id)
    : base(id)
	{
        isModal = true;
        haveShowAnimation = true;
        // Every construction replaces the static instance, unlike the first-wins rule of the
        // browser frames.
        instance = this;
    }

    public void Refresh()
    {
        CallWapperFunction("Refresh");
    }

    private void HandleCloseKitchenItemUpgradeMsg(GUIMsg msg)
    {
        if (!IsActive) return;

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.KitchenItemUpgradeFrame);
    }

    private void HandleConfirmKitchenItemUpgradeMsg(GUIMsg msg)
    {
        if (!IsActive) return;

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.KitchenItemUpgradeFrame);
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);

        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseKitchenItemUpgradeMsg"), HandleCloseKitchenItemUpgradeMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnConfirmKitchenItemUpgradeMsg"), HandleConfirmKitchenItemUpgradeMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseKitchenItemUpgradeMsg"), HandleCloseKitchenItemUpgradeMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnConfirmKitchenItemUpgradeMsg"), HandleConfirmKitchenItemUpgradeMsg);
    }


    public static KitchenItemUpgradeFrame Instance
    {
        get { return instance; }
    }
}
