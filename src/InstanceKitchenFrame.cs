/*
 * Runs the kitchen panel opened from the instance browser. The panel closes itself on its close
 * button. On an upgrade-button message it looks up the current and next level configs of one
 * kitchen object and hands them to KitchenItemUpgradeFrame. The upgrade path opens that frame
 * first, then fills its public fields, then calls its Refresh, because the upgrade display reads
 * those fields when it refreshes.
 */
using UnityEngine;

public class InstanceKitchenFrame : GUIFrame
{
    public InstanceKitchenFrame(int id)
    : base(id)
	{
        needBlurScene = false;
        haveShowAnimation = false;
        needResBarType = ENeedResBarType.eNeed;
    }

    // 查看店铺厨具
    private void HandleViewKitchenMsg(GUIMsg msg)
    {
        if( !IsActive ) return;


    }

    // 通过副本里的厨具
    private void HandleUpgradeKitchenItemMsg(GUIMsg msg)
    {
        if (!IsActive) return;

        QuickParamMsg paramMsg = msg as QuickParamMsg;
        // The message carries the current level as a float; adding one and flooring gives the
        // target level, e.g. _float 2.0 gives upgradeToLevel 3, so lvlConfig is level 3 and
        // currentLvlConfig is level 2.
        int upgradeToLevel = Mathf.FloorToInt(paramMsg._float + 1);
        // _int serves as the config type for both lookups and is also stored as the itemId on the
        // upgrade frame.
        int instanceIngredientType = paramMsg._int;
        ObjectLevelConfig lvlConfig = App.Game.GDHolder.GetObjectLevelConfig(instanceIngredientType, upgradeToLevel);
        ObjectLevelConfig currentLvlConfig = App.Game.GDHolder.GetObjectLevelConfig(instanceIngredientType, upgradeToLevel -1);
        Logger.LogYellow("upgrade " + paramMsg._string + " to level " + upgradeToLevel + " cost $" + lvlConfig.upgradeCost +", confirm?");

        App.Game.GUIFrameMgr.Active(GUIFrameID.KitchenItemUpgradeFrame);
        // itemLevel is the current level, one below the target, so the upgrade display starts its
        // level line from it.
        KitchenItemUpgradeFrame.Instance.itemLevel = upgradeToLevel -1;
        KitchenItemUpgradeFrame.Instance.itemName = paramMsg._string;
        KitchenItemUpgradeFrame.Instance.itemId = paramMsg._int;
        KitchenItemUpgradeFrame.Instance.nextLevelConfig = lvlConfig;
        KitchenItemUpgradeFrame.Instance.curLevelConfig = currentLvlConfig;
        KitchenItemUpgradeFrame.Instance.Refresh();
    }

    // 关闭副本厨具界面
    private void HandleBtnCloseInstanceKitchenMsg(GUIMsg msg)
    {
        if (!IsActive) return;
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.InstanceKitchenFrame);
    }


    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);

        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseInstanceKitchenMsg"), HandleBtnCloseInstanceKitchenMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnUpgradeKitchenItemMsg"), HandleUpgradeKitchenItemMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseInstanceKitchenMsg"), HandleBtnCloseInstanceKitchenMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnUpgradeKitchenItemMsg"), HandleUpgradeKitchenItemMsg);
    }
}
