/*
 * Feeds an infinite list with the player company's employee data. Awake makes sure the row
 * template carries an EmployeeAvatarItem. Init, called when the frame activates, gathers each
 * employee's Data into an ArrayList and hands it to the populator.
 */
using UnityEngine;
using System.Collections;

public class AllCompanyEmployeesWrapper : GUIFrameWrapper 
{
	public InfiniteListPopulator listPopulator;
	private Company company;

	void Awake()
	{
		// A blank placeholder prefab's row holds no EmployeeAvatarItem: the prefab's row did.
		Transform row = listPopulator.transform.Find("itemPrefab");
		if (row.GetComponents<EmployeeAvatarItem>().Length == 0)
		{
			row.gameObject.AddComponent<EmployeeAvatarItem>();
		}
	}

	void Init()
	{
		BuildState state = App.Game.GameStateMgr.ActiveState as BuildState;
		if (null != state && null != state.PlayerCompany)
		{
			company = state.PlayerCompany;
			
			ArrayList employeeSource = new ArrayList();
			for (int i = 0; i < company.AllEmployees.Count; ++i)
			{
				employeeSource.Add(company.AllEmployees[i].Data);
			}
            // The static index starts from 0 on every rebuild.
            EmployeeAvatarItem.init_idx = 0;
			listPopulator.InitTableView(employeeSource);
		}
	}
}
