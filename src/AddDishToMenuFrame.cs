/*
 * Modal frame that collects the dishes a player toggles for a shop's menu and, on confirm, queues
 * them as one instruction on the shop's modifier. Active empties the pending list, and each toggle
 * message adds a dish id when absent or removes it when present, so a second toggle cancels the
 * first. Confirm either queues the instruction and shows a toast, or, with nothing pending,
 * removes any queued add-dish instruction. Both paths then ask the shop detail view to refresh and
 * close the frame. The static currentShop must be set before the frame is used.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddDishToMenuFrame : GUIFrame 
{

	public static Shop currentShop;

	public List<int> newDishesToAdd = new List<int>();

	public AddDishToMenuFrame(int id):base (id)
	{
		isModal=true;
		haveShowAnimation=true;
	}

	public override void Active()
	{
		base.Active();
		newDishesToAdd.Clear();
	}

	private void HandleCloseMessage(GUIMsg msg)
	{
		if (!IsActive)
		{
			return;
		}

		App.Game.GUIFrameMgr.DeActive(GUIFrameID.AddDishToMenuFrame);
	}

	private void HandleConfirmMessage(GUIMsg msg)
	{
		if (!IsActive)
		{
			return;
		}

		QuickParamMsg message;

		if (newDishesToAdd.Count > 0)
		{
			string toast = "new dishes ";
			Instruction instruction = new Instruction();
			instruction.type = InstructionType.Ins_shop_AddDishOnMenu;
			// _intValue holds a pair for each dish: the dish id, then the ingredient price.
			instruction._intValue = new List<int>();
			for (int i = 0; i < newDishesToAdd.Count; ++i)
			{
				int dishId = newDishesToAdd[i];
				DishConfig dc = App.Game.GDHolder.GetDishConfig(dishId);

				instruction._intValue.Add(dishId);	// value 1
				instruction._intValue.Add(dc.GetIngredientPrice());	// value 2

				toast += dc.name + " ";
			}
			// Example: pending dishes 5 and 8 give _intValue [5, price of 5, 8, price of 8], all
			// in one instruction.
			currentShop.Modifier.AddInstruction(instruction);

			toast += "will be added on menu next hour!";

			Logger.LogYellow(toast);

			UIUtil.ShowToast(toast);
		}
		else
		{
			// Confirming with an empty list drops an add-dish instruction queued by an earlier
			// confirm.
			currentShop.Modifier.RemoveInstruction(InstructionType.Ins_shop_AddDishOnMenu);
		}


		message = new QuickParamMsg("RefreshCurrentShopDetailMsg");
		App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(message);

		App.Game.GUIFrameMgr.DeActive(GUIFrameID.AddDishToMenuFrame);
	}

	private void HandleNewDishToBeAddedMessage(GUIMsg msg)
	{
		if (!IsActive)
		{
			return;
		}

		QuickParamMsg message = msg as QuickParamMsg;
		if (!newDishesToAdd.Contains(message._int))
		{
			newDishesToAdd.Add(message._int);

			Logger.LogYellow("add new dish " + message._int);
		}
		else
		{
			newDishesToAdd.Remove(message._int);

			Logger.LogYellow("cancel new dish " + message._int);
		}
	}

	internal override void RegisterHandlers(GUIMsgMgr mgr)
	{
		base.RegisterHandlers(mgr);

		mgr.RegisterHandler(SysUtil.StringToHash("AddDishOnMenuDiscardMsg"), HandleCloseMessage);
		mgr.RegisterHandler(SysUtil.StringToHash("AddDishOnMenuConfirmMsg"), HandleConfirmMessage);
		mgr.RegisterHandler(SysUtil.StringToHash("NewDishToBeAddedOnMenu"), HandleNewDishToBeAddedMessage);
	}
	
	internal override void UnRegisterHandlers(GUIMsgMgr mgr)
	{
		base.UnRegisterHandlers(mgr);

		mgr.UnRegisterHandler(SysUtil.StringToHash("AddDishOnMenuDiscardMsg"), HandleCloseMessage);
		mgr.UnRegisterHandler(SysUtil.StringToHash("AddDishOnMenuConfirmMsg"), HandleConfirmMessage);
		mgr.UnRegisterHandler(SysUtil.StringToHash("NewDishToBeAddedOnMenu"), HandleNewDishToBeAddedMessage);
	}
}
