/*
 * Keeps a hardness value that the buttons step between 1 and 9, and shows it in inputHardness. On
 * confirm it saves the user setting with the build state's name, character and current language.
 * It then sends BtnConfirmHardnessMsg carrying the value.
 */
using UnityEngine;

public class ChangeHardnessFrameWrapper : GUIFrameWrapper
{
    // ui variant
    public UILabel inputHardness;
    /// <summary>
    /// Starts at 0, and InitHardess shows it without reading a stored value. The first press moves
    /// it into range: increase gives 1, and decrease gives -1, which is clamped to 1.
    /// </summary>
    private int currentHardness;

    public void InitHardess()
    {
        DataSysUser userData = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

        inputHardness.text = currentHardness.ToString();
    }
    
    public void ConfirmHardnessAndClose()
    {
        BuildState s = App.Game.GameStateMgr.ActiveState as BuildState;
        DataSysUserSetting userSetting = App.Game.DataMgr.GetDataSys(DataSysID.UserSetting) as DataSysUserSetting;

		if (userSetting != null)
		{
			userSetting.SaveUserSetting (s.mySetting.name, s.mySetting.playerCharacter, App.StringResCtrl.currentLanguage, 1);
		}
        DataSysUser userData = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        QuickParamMsg msg = new QuickParamMsg("BtnConfirmHardnessMsg");
        // The chosen hardness travels to the message's handlers in _int.
        msg._int = currentHardness;
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }

    public void IncreaseHardness()
    {
        currentHardness++;
        // Clamped at 9, so pressing increase at 9 leaves it at 9.
        if (currentHardness > 9)
        {
            currentHardness = 9;
        }
        inputHardness.text = currentHardness.ToString();
    }

    public void DecreaseHardness()
    {
        currentHardness--;
        if (currentHardness < 1)
        {
            currentHardness = 1;
        }
        inputHardness.text = currentHardness.ToString();
    }
}
