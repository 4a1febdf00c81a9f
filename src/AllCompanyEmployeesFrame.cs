/*
 * Non-modal frame listing all company employees; each activation has the wrapper rebuild the list,
 * and the close message deactivates it while active.
 */
using UnityEngine;

public class AllCompanyEmployeesFrame : GUIFrame
{
	public AllCompanyEmployeesFrame(int id):base(id)
	{
		isModal = false;
		haveShowAnimation = false;
	}

	public override void Active()
	{
		base.Active();
		// Runs on every activation, so the list reflects the company's employees each time it
		// opens.
		CallWapperFunction("Init", null);	
	}

	internal override void RegisterHandlers(GUIMsgMgr mgr)
	{
		base.RegisterHandlers(mgr);
		
		mgr.RegisterHandler(SysUtil.StringToHash("CloseEmployeesMsg"), HandleCloseMessage);
	}
	
	internal override void UnRegisterHandlers(GUIMsgMgr mgr)
	{
		base.UnRegisterHandlers(mgr);
		
		mgr.UnRegisterHandler(SysUtil.StringToHash("CloseEmployeesMsg"), HandleCloseMessage);
	}
	
	private void HandleCloseMessage(GUIMsg msg)
	{
		if (!IsActive)
		{
			return;
		}
		
		App.Game.GUIFrameMgr.DeActive(GUIFrameID.AllEmployeesFrame);
	}
}
