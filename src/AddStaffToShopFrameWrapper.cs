/*
 * Builds the add-staff list once, at Start. It creates an item for every company employee not
 * already on the current shop's staff, passed false, then an item for each staff member, passed
 * true, and lays out the grid. A missing prefab or a state without a player company leaves the
 * list empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddStaffToShopFrameWrapper : GUIFrameWrapper
{
	public UIGrid grid;
	public UILabel lb_title;
  
	void Start()
	{
		this.RefreshUI();
	}

	private void RefreshUI()
	{
		GameObject prefab = Resources.Load("UI/EmployeeItem") as GameObject;
		if (prefab == null)
		{
			Logger.LogError("cannot load prefab of employee item");
			return;
		}

		this.lb_title.text = "Add Staff to " + AddStaffToShopFrame.currentShop.Data.name;

		// refresh from all employees
		BuildState state = App.Game.GameStateMgr.ActiveState as BuildState;
		if (null != state && null != state.PlayerCompany)
		{
			List<Employee> staffList = new List<Employee>();
			staffList.AddRange(AddStaffToShopFrame.currentShop.Staff);

			for (int i = 0; i < state.PlayerCompany.AllEmployees.Count; ++i)
			{
				Employee employee = state.PlayerCompany.AllEmployees[i];
				// Example: with employees A, B and C and staff B, the grid gets A and C as
				// candidates, then B as staff.
				if (!staffList.Contains(employee))
				{
					GameObject anItem = GameObject.Instantiate(prefab) as GameObject;
					anItem.transform.parent = this.grid.transform;
					anItem.transform.localPosition = Vector3.zero;
					anItem.transform.localScale = new Vector3(1f, 1f, 1f);

					anItem.GetComponent<EmployeeItem>().Initialize(state.PlayerCompany.AllEmployees[i], false);
				}
			}

			for (int i = 0; i < staffList.Count; ++i)
			{
				GameObject anItem = GameObject.Instantiate(prefab) as GameObject;
				anItem.transform.parent = this.grid.transform;
				anItem.transform.localScale = new Vector3(1f, 1f, 1f);
				anItem.transform.localPosition = Vector3.zero;

				anItem.GetComponent<EmployeeItem>().Initialize(staffList[i], true);
			}
			this.grid.Reposition();
		}
	}
}
