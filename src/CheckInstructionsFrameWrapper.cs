/*
 * Rebuilds a grid of instruction items for the player's company when its frame calls RefreshUI.
 * Instructions are added in three passes: the company first, then each shop, then each employee.
 * Each item goes through CreateItem, which places a fresh item and hands it the owner, the
 * instruction and a start index. A single Reposition at the end lays out the whole grid.
 */
using System;
using UnityEngine;

public class CheckInstructionsFrameWrapper : GUIFrameWrapper
{
	private void RefreshUI()
	{
		BuildState buildState = App.Game.GameStateMgr.ActiveState as BuildState;
		// Both error returns happen before the grid is cleared, so items from the previous refresh
		// stay on screen.
		if (buildState.PlayerCompany == null)
		{
			Logger.LogError("CheckInstructionsFrameWrapper##RefreshUI error!");
			return;
		}
		GameObject itemPrefab = Resources.Load("UI/InstructionItem") as GameObject;
		if (itemPrefab == null)
		{
			Logger.LogError("cannot load prefab of InstructionItem");
			return;
		}
		int index = 0;
		// Items from an earlier refresh are removed from the grid before the new ones are added.
		for (int j = this.grid.transform.childCount - 1; j >= 0; j--)
		{
			Transform child = this.grid.transform.GetChild(j);
			// Each child is taken off the grid at once because Destroy is deferred. Walking from
			// the last index down keeps the lower indices valid while childCount shrinks.
			child.parent = null;
			UnityEngine.Object.Destroy(child.gameObject);
		}
		foreach (Instruction ins in buildState.PlayerCompany.GetData().instructions.Values)
		{
			this.CreateItem(buildState.PlayerCompany, itemPrefab, ins, 0);
		}
		index = 0;
		while (index < buildState.PlayerCompany.AllShops.Count)
		{
			foreach (Instruction instruction in buildState.PlayerCompany.AllShops[index].GetData().instructions.Values)
			{
				// An add-dish-to-menu instruction gives one item per pair of values in _intValue,
				// each starting at the pair's first index, so six values give items at 0, 2 and 4.
				// Any other instruction gives one item starting at 0.
				if (instruction.type != InstructionType.Ins_shop_AddDishOnMenu)
				{
					this.CreateItem(buildState.PlayerCompany.AllShops[index], itemPrefab, instruction, 0);
				}
				else
				{
					for (int i = 0; i < instruction._intValue.Count; i += 2)
					{
						this.CreateItem(buildState.PlayerCompany.AllShops[index], itemPrefab, instruction, i);
					}
				}
			}
			index++;
		}
		index = 0;
		while (index < buildState.PlayerCompany.AllEmployees.Count)
		{
			foreach (Instruction ins in buildState.PlayerCompany.AllEmployees[index].GetData().instructions.Values)
			{
				this.CreateItem(buildState.PlayerCompany.AllEmployees[index], itemPrefab, ins, 0);
			}
			index++;
		}
		this.grid.Reposition();
	}

	private void CreateItem(Managable obj, GameObject Prefab, Instruction ins, int startIndex = 0)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(Prefab);
		// Scale and position are reset after parenting so the item starts at unit scale at the
		// grid origin before Initialize fills it.
		gameObject.transform.parent = this.grid.transform;
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.transform.localPosition = Vector3.zero;
		InstructionItem component = gameObject.GetComponent<InstructionItem>();
		component.Initialize(obj, ins, startIndex);
	}

	public UILabel title;

	public UIGrid grid;
}
