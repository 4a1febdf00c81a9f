/*
 * Shows a character's avatar and routes a click to whichever of three frames is open: the city
 * block frame, the dating frame or the employee check frame.
 */
using UnityEngine;

public class CityBlockNPCBasicInfoItem : MonoBehaviour {

    public NPCAvatarItem avatar;
    public Sandbox.Character charInfo;

    public void Init(Sandbox.Character c)
    {
        charInfo = c;
        avatar.Init(c);
    }

    public void Refresh()
    {
        avatar.Refresh();
    }

    /// <summary>
    /// The frames are tested in this order and only the first active one is handled. Each branch
    /// hands the character over through a static field before it swaps frames or sends a message,
    /// so the receiving frame can read it.
    /// </summary>
    void OnClick()
    {
        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.CityBlockFrame))
        {
            CityBlockNPCDetailFrame.info = charInfo;
            App.Game.GUIFrameMgr.DeActive(GUIFrameID.CityBlockFrame, false);
            App.Game.GUIFrameMgr.Active(GUIFrameID.CityBlockNPCDetailFrame);
        } else if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.DatingAtBuildingFrame)) {
            DatingAtBuildingFrame.npcToInteractWith = charInfo;
            QuickParamMsg msg = new QuickParamMsg("DatingShowCmdMsg");
            App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
        } else if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.CheckEmployeeFrame))
        {
            // The employee is found by the character's id in the user data system.
            DataSysUser dsu = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
            CheckEmployeeFrame.instance.currentEmployee = dsu.GetEmployee(charInfo.characterID);
            QuickParamMsg msg = new QuickParamMsg("SelectEmployeeMsg");
            App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
        }
    }
}
