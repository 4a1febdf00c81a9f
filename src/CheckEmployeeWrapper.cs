/*
 * Fills an employee detail panel with a list of every company employee, the selected employee's
 * profile, skills, salary and shop role, and a line asking whether to put that employee in the
 * current shop's manager or chef post. All selection state is read from
 * CheckEmployeeFrame.instance (currentShop, currentEmployee, currentTitle), and company data comes
 * from the user data system. Start loads the shop item prefab, builds the employee list and then
 * fills the detail panel, which selects the first employee when none is selected yet. ShowShopList
 * and HideShopList swap the shop list and the employee list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CheckEmployeeWrapper : MonoBehaviour
{
	private void Start()
	{
		// Loaded here because ShowShopList instantiates this prefab, so Start must run before the
		// shop list is first shown.
		this.shopNameItem = (Resources.Load("UI/ShopBrowseItem") as GameObject);
		this.InitNPCList();
		this.RefreshEmployeeDetail();
		// currentTitle 1 means the manager post (店长) and any other value means chef (大厨);
		// RefreshEmployeeDetail uses the same rule.
		string arg = (CheckEmployeeFrame.instance.currentTitle != 1) ? "大厨" : "店长";
		// A shop with no manager or chef record gives a null character here, which is shown as 无
		// below.
		Sandbox.Character manager = (CheckEmployeeFrame.instance.currentShop.manager == null) ? null : App.Game.World.GetCharacterByID(CheckEmployeeFrame.instance.currentShop.manager.characterId);
		Sandbox.Character chef = (CheckEmployeeFrame.instance.currentShop.chef == null) ? null : App.Game.World.GetCharacterByID(CheckEmployeeFrame.instance.currentShop.chef.characterId);
		string holderName = string.Empty;
		if (CheckEmployeeFrame.instance.currentTitle == 1)
		{
			holderName = ((manager == null) ? "无" : manager.GetFullName());
		}
		else
		{
			holderName = ((chef == null) ? "无" : chef.GetFullName());
		}
		// Example: a shop named Alpha, title 1 and no manager gives "Alpha 当前店长:无".
		this.selectedShopInfo.text = CheckEmployeeFrame.instance.currentShop.name + " 当前" + arg + ":" + holderName;
	}

	private void ClearNPCList()
	{
		// Destroy is deferred to the end of the frame, so childCount stays the same during this
		// loop and every index stays valid.
		for (int i = 0; i < this.roleListGrid.transform.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.roleListGrid.transform.GetChild(i).gameObject);
		}
		// Detaching takes the children off the grid at once, so Reposition and the items added
		// next no longer count them.
		this.roleListGrid.transform.DetachChildren();
		this.roleListGrid.Reposition();
	}

	public void InitNPCList()
	{
		this.ClearNPCList();
		DataSysUser datasys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
		int i = 0;
		// Adds one list item per employee, in allEmployees order.
		while (i < datasys.viewUser.myCompany.allEmployees.Count)
		{
			PBViewEmployee npc = datasys.viewUser.myCompany.allEmployees[i];
			this.AddNPCBaiscInfoItem(npc);
			i++;
		}
	}

	private void AddNPCBaiscInfoItem(PBViewEmployee npc)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.roleBasicInfoItem);
		CityBlockNPCBasicInfoItem component = gameObject.GetComponent<CityBlockNPCBasicInfoItem>();
		Sandbox.Character characterByID = App.Game.World.GetCharacterByID(npc.characterId);
		component.Init(characterByID);
		gameObject.transform.parent = this.roleListGrid.transform;
	}

	private void RefreshEmployeeDetail()
	{
		DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
		// With no selection, the first employee becomes selected and is stored on the frame, so
		// allEmployees must hold at least one employee here.
		if (CheckEmployeeFrame.instance.currentEmployee == null)
		{
			CheckEmployeeFrame.instance.currentEmployee = dataSysUser.viewUser.myCompany.allEmployees[0];
		}
		Sandbox.Character characterByID = App.Game.World.GetCharacterByID(CheckEmployeeFrame.instance.currentEmployee.characterId);
		this.fullName.text = characterByID.GetFullName();
		this.gender.text = characterByID.GetGenderString();
		this.age.text = characterByID.GetAgeString();
		this.looking.text = characterByID.GetLookingString();
		this.charm.text = characterByID.GetCharmString();
		this.disposition.text = characterByID.GetDispositionString();
		this.goodness.text = characterByID.GetGoodnessString();
		this.marrage.text = characterByID.GetMarrageString();
		this.career.text = characterByID.occupation_level_name;
		this.selectedNPCImg.SetBodyParts(characterByID.bodyParam, characterByID.gender, string.Empty);
		// Old skill items are detached from the grid first so it stops holding them, then
		// destroyed through skillTransList, which tracks every item made by the previous refresh.
		this.skillGrid.transform.DetachChildren();
		for (int i = 0; i < this.skillTransList.Count; i++)
		{
			UnityEngine.Object.Destroy(this.skillTransList[i].gameObject);
		}
		this.skillTransList.Clear();
		GameObject skillItemPrefab = Resources.Load("UI/SkillItem") as GameObject;
		using (List<int>.Enumerator enumerator = characterByID.skills.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				int skillId = enumerator.Current;
				GameObject skillItemGO = UnityEngine.Object.Instantiate<GameObject>(skillItemPrefab);
				SkillItem skillItem = skillItemGO.GetComponent<SkillItem>();
				SkillConfig skillConfig = App.Game.GDHolder.GetSkillConfig(skillId);
				skillItem.lb_Name.text = skillConfig.name;
				// A skill of level 3 shows "LV. 3".
				skillItem.lb_level.text = "LV. " + skillConfig.level;
				skillItemGO.transform.parent = this.skillGrid.transform;
				// Scale and position are reset after parenting so each item starts at unit scale
				// at the grid origin before Reposition lays it out.
				skillItemGO.transform.localScale = new Vector3(1f, 1f, 1f);
				skillItemGO.transform.localPosition = new Vector3(0f, 0f, 0f);
				this.skillTransList.Add(skillItemGO.transform);
			}
		}
		this.skillGrid.Reposition();
		this.salary.text = "$" + CheckEmployeeFrame.instance.currentEmployee.current_salary;
		PBViewShop shop = dataSysUser.GetShop(CheckEmployeeFrame.instance.currentEmployee.shopId);
		string roleSuffix = string.Empty;
		string shopLabel = string.Empty;
		// With a shop, the suffix is 店长 or 大厨 when the employee equals the shop's manager or chef
		// record, otherwise 无. If the employee is the player's own character, 老板 replaces any of
		// these. With no shop, the label is 未分配 with no suffix.
		if (shop != null)
		{
			roleSuffix = "无";
			shopLabel = shop.name;
			if (shop.manager == CheckEmployeeFrame.instance.currentEmployee)
			{
				roleSuffix = "店长";
			}
			else if (shop.chef == CheckEmployeeFrame.instance.currentEmployee)
			{
				roleSuffix = "大厨";
			}
			if (CheckEmployeeFrame.instance.currentEmployee.characterId == dataSysUser.viewUser.myCharacter.characterID)
			{
				roleSuffix = "老板";
			}
		}
		else
		{
			shopLabel = "未分配";
			roleSuffix = string.Empty;
		}
		this.shopName.text = shopLabel + roleSuffix;
		string arg = (CheckEmployeeFrame.instance.currentTitle != 1) ? "大厨" : "店长";
		// Reads fullName.text, so it must come after the name label is filled above. Example:
		// "Alpha  店长 替换为 <name> ?".
		this.newAssignmentInfo.text = string.Concat(new string[]
		{
			CheckEmployeeFrame.instance.currentShop.name,
			"  ",
			arg,
			" 替换为 ",
			this.fullName.text,
			" ?"
		});
	}

	/// <summary>
	/// Shows the shop list in place of the employee list; HideShopList reverses the swap.
	/// </summary>
	private void ShowShopList()
	{
		this.npcListGroup.SetActive(false);
		this.shopGroup.SetActive(true);
		// Shop entries are built only while the grid is empty, so later calls reuse the entries
		// from the first call.
		if (this.shopGrid.transform.childCount == 0)
		{
			DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
			using (List<PBViewShop>.Enumerator enumerator = dataSysUser.viewUser.myCompany.allShops.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PBViewShop pbviewShop = enumerator.Current;
					GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.shopNameItem);
					gameObject.transform.parent = this.shopGrid.transform;
					gameObject.transform.localPosition = Vector3.zero;
					gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
					// Each entry gets the shop's name and id.
					gameObject.GetComponent<ShopBrowseItem>().Init(pbviewShop.name, pbviewShop.id);
				}
			}
		}
	}

	private void HideShopList()
	{
		this.shopGroup.SetActive(false);
		this.npcListGroup.SetActive(true);
	}

	public GameObject roleBasicInfoItem;

	public UIGrid roleListGrid;

	public UILabel fullName;

	public UILabel gender;

	public UILabel age;

	public UILabel career;

	public UILabel looking;

	public UILabel charm;

	public UILabel disposition;

	public UILabel goodness;

	public UILabel marrage;

	public UIGrid skillGrid;

	/// <summary>
	/// Transforms of the skill items now on skillGrid, kept so the next refresh can destroy them
	/// after they are detached.
	/// </summary>
	private List<Transform> skillTransList = new List<Transform>();

	public roleImageNGUINew selectedNPCImg;

	public UILabel salary;

	public UILabel shopName;

	public UILabel selectedShopInfo;

	public UILabel newAssignmentInfo;

	public GameObject shopGroup;

	public GameObject titleGroup;

	public GameObject npcListGroup;

	public GameObject fireBtn;

	public UIGrid shopGrid;

	/// <summary>
	/// Prefab loaded in Start and copied once per shop by ShowShopList.
	/// </summary>
	private GameObject shopNameItem;
}
