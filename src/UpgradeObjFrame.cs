/*
 * Offers an upgrade of one object from its current level to the next. SetObjectInfo must run
 * before the wrapper starts, since the wrapper reads both level configs through the static
 * instance. Confirming closes the frame, asks the user data to upgrade the object and refreshes
 * the shop browser's storage page if the upgrade succeeded.
 */
using UnityEngine;
using Sandbox;

public class UpgradeObjFrame : GUIFrame
{
    // global instance
    public static UpgradeObjFrame instance;

    public ObjectLevelConfig currentLvCfg;
    public ObjectLevelConfig nextLvCfg;

    public UpgradeObjFrame(int id)
        : base(id)
    {
        if (instance == null)
        {
            instance = this;
        }

        // custom settings
        needBlurScene = false;
        haveShowAnimation = true;
        isModal = false;
        bFadeBeforeActive = false;

    }

    #region 事件
    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseUpgradeMsg"), HandleBtnCloseMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnDoUpgradeMsg"), HandleBtnStartMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseUpgradeMsg"), HandleBtnCloseMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnDoUpgradeMsg"), HandleBtnStartMsg);
    }


    #endregion

    #region 处理消息
    private void HandleBtnCloseMsg(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.UpragdeObjFrame, false);
    }

    private void HandleBtnStartMsg(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }

        {
            // The frame is closed before the upgrade is attempted, so it closes whether or not the
            // upgrade succeeds.
            App.Game.GUIFrameMgr.DeActive(GUIFrameID.UpragdeObjFrame, false);

            DataSysUser user = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
            // The upgrade is requested with the next level's object id and level, so nextLvCfg
            // must be set.
            bool bValid = user.UpgradeEquipment(nextLvCfg.objectID, nextLvCfg.level);

            // 如果商店照片界面是打开的，需要刷新一下。
            if (bValid && App.Game.GUIFrameMgr.IsActive(GUIFrameID.ShopBrowserFrame))
            {
                ShopBrowserFrame.Instance.RefreshStoragePage();
            }
        }
    }
    #endregion

    /// <summary>
    /// The next level is looked up as curLv + 1. For example, id 5 at level 2 loads the configs for
    /// levels 2 and 3.
    /// </summary>
    public void SetObjectInfo( int id, int curLv)
    {
        currentLvCfg = App.Game.GDHolder.GetObjectLevelConfig(id, curLv);
        nextLvCfg = App.Game.GDHolder.GetObjectLevelConfig(id, curLv+1);
    }
}
