/*
 * Controls the detail popup for one shop instance. The static Instance is read by
 * ShopInstanceDetailWrapper. Whoever opens the popup must set instanceName and instanceStatus
 * before the wrapper's Awake reads them. The start button closes the popup and sends
 * BtnStartShopHistoricInstanceMsg with the instance name in _string. The close button only
 * deactivates the popup.
 */
using UnityEngine;

public class ShopInstanceDetailFrame: GUIFrame
{
    /// <summary>
    /// This holds the first frame ever constructed. Later constructions do not replace it.
    /// </summary>
    public static ShopInstanceDetailFrame Instance;

    public string instanceName;
    public ShopInstanceStatus instanceStatus;

    public ShopInstanceDetailFrame(int id): base(id)
    {
        needBlurScene = false;
        haveShowAnimation = false;

        if (Instance == null) {
            Instance = this;
        }
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler((ushort)SysUtil.StringToHash("BtnStartHistoryShopInstanceMsg"), HandlerStartHistoryShopInstanceMsg);
        mgr.RegisterHandler((ushort)SysUtil.StringToHash("BtnCloseShopInstanceDetailMsg"), HandlerCloseShopInstanceDetailMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler((ushort)SysUtil.StringToHash("BtnStartHistoryShopInstanceMsg"), HandlerStartHistoryShopInstanceMsg);
        mgr.UnRegisterHandler((ushort)SysUtil.StringToHash("BtnCloseShopInstanceDetailMsg"), HandlerCloseShopInstanceDetailMsg);
    }

    void HandlerStartHistoryShopInstanceMsg(GUIMsg msg)
    {
        if (!IsActive) {
            return;
        }
        // The instance name is read from this object's field after deactivation, so closing the
        // frame first does not lose it.
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.ShopInstanceDetailFrame, false);
        PBViewShop vs = ShopBrowserFrame.Instance.SelectedShop;
        QuickParamMsg paramMsg = new QuickParamMsg("BtnStartShopHistoricInstanceMsg");
        paramMsg._string = instanceName;
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(paramMsg);
    }

    void HandlerCloseShopInstanceDetailMsg(GUIMsg msg)
    {
        if (!IsActive) {
            return;
        }
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.ShopInstanceDetailFrame, false);
    }
}
