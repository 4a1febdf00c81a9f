/*
 * Builds a five-tab panel for the user's own character and fills each page the first time it is
 * opened. Awake moves the prefab widgets onto generated tab pages, Start fetches the character and
 * selects the first tab, and changeType turns tab clicks into openType and a RefreshPage call that
 * shows one page. Each page builder runs once, guarded by its own flag. ShowSkillInfo,
 * ShowMoreSkill and PendingDoNextNBStep are reached from PlayerCharacterFrame by name through
 * CallWapperFunction.
 */
using System;
using System.Collections.Generic;
using Sandbox;
using UnityEngine;

public class PlayerCharacterWrapper : MonoBehaviour
{
	public UILabel fullName;

	public UILabel gender;

	public UILabel age;

	public UILabel looking;

	public UILabel charm;

	public UILabel disposition;

	public UILabel goodness;

	public roleImageNGUINew selfImg;

	public UILabel goalLabel;

	public UILabel goalComplete;

	public GameObject npcInfoPrefab;

	public UIGrid parents;

	public UIGrid children;

	public UIGrid spouse;

	public UIGrid friends;

	public UIGrid skillGrid;

	public GameObject skillDetailGroup;

	public UIGrid dishBySkillGrid;

	public UILabel selectedSkillName;

	public GameObject moreSkillHintGroup;

	public UIGrid bagItemsGrid;

	public GameObject bagItemsPrefab;

	public UILabel lb_emptyBag;

	public UIWidget[] tagPages;

	public UISprite[] chooseSprite;

	/// <summary>
	/// Index of the open tab, 0 to 4, set by changeType and read by RefreshPage; it starts at 0,
	/// the info page.
	/// </summary>
	private int openType;

	/// <summary>
	/// Portrait scale for relation entries in x and y; z stays 1.
	/// </summary>
	public float relationNPCScale = 0.2f;

	/// <summary>
	/// Each page builder sets its flag on its first run, so later tab switches reuse the built
	/// content.
	/// </summary>
	private bool bInfoInitialized;

	private bool bSkillInitialized;

	private bool bBagInitialized;

	private bool bExpInitialized;

	private bool bRelationInitialized;

	private Sandbox.Character role;

	public List<UIToggle> choosetoggles = new List<UIToggle>();

	/// <summary>
	/// True until InitFrame has set the starting toggle values, so changeType ignores any callbacks
	/// those assignments cause.
	/// </summary>
	private bool initializingToggle = true;

	private void Awake()
	{
		// A blank placeholder prefab holds no tabs: the prefab's five (toggle and sprite "tab0".."tab4",
		// each calling changeType) and pages "page0".."page4" holding the info, skills, bag (in a
		// clipped scroll view) and relations widgets are made here; the empty-bag note starts hidden.
		if (this.choosetoggles.Count == 0)
		{
			UIUtil.MakeTabs(base.transform, 5, this.choosetoggles, out this.chooseSprite, out this.tagPages, new EventDelegate.Callback(this.changeType));
			Component[][] pageContent = new Component[][]
			{
				new Component[] { this.fullName, this.gender, this.age, this.looking, this.charm, this.disposition, this.goodness, this.selfImg, this.goalLabel, this.goalComplete },
				new Component[] { this.skillGrid, this.skillDetailGroup.transform, this.dishBySkillGrid, this.selectedSkillName, this.moreSkillHintGroup.transform },
				new Component[] { this.lb_emptyBag },
				new Component[] { this.parents, this.children, this.spouse, this.friends }
			};
			// Row i of pageContent goes onto page i, so the row order must match the tab order:
			// info, skills, bag, relations. Page 4 gets no widgets.
			for (int i = 0; i < pageContent.Length; i++)
			{
				foreach (Component c in pageContent[i])
				{
					c.transform.parent = this.tagPages[i].transform;
				}
			}
			Transform bagView = this.tagPages[2].transform.Find("scrollView");
			// The prefab's scroll view clipped the bag with a panel, which the bag layout reads.
			bagView.gameObject.AddComponent<UIPanel>();
			// The grid sits under the scroll view, so InitBag's FindInParents<UIPanel> finds the
			// panel added here.
			this.bagItemsGrid.transform.parent = bagView;
			this.lb_emptyBag.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Runs after Awake, so the tabs exist when InitFrame sets them.
	/// </summary>
	private void Start()
	{
		DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
		// role is the viewed user's own character, and the page builders read it.
		this.role = dataSysUser.viewUser.myCharacter;
		this.InitFrame();
	}

	private void InitFrame()
	{
		this.choosetoggles[0].value = true;
		this.choosetoggles[1].value = false;
		this.choosetoggles[2].value = false;
		this.choosetoggles[3].value = false;
		this.choosetoggles[4].value = false;
		// With the flag cleared, RefreshPage shows page 0 because openType is still 0.
		this.initializingToggle = false;
		this.RefreshPage();
	}

	/// <summary>
	/// Tab toggle callback given to MakeTabs; UIToggle.current is the toggle that changed. Example:
	/// clicking tab 2 turns it on, so openType becomes 2, its sprite becomes ui_tab_current and the
	/// bag page is shown. The toggle turning off only gets ui_tab_common.
	/// </summary>
	public void changeType()
	{
		if (!this.initializingToggle)
		{
			if (UIToggle.current.value)
			{
				int num = this.choosetoggles.IndexOf(UIToggle.current);
				this.openType = num;
				this.chooseSprite[num].spriteName = "ui_tab_current";
				this.RefreshPage();
			}
			else
			{
				int index = this.choosetoggles.IndexOf(UIToggle.current);
				this.chooseSprite[index].spriteName = "ui_tab_common";
			}
		}
	}

	private void RefreshPage()
	{
		// Only the page for openType stays active. Pages 0 to 3 then build their content once, and
		// page 4 has no builder.
		switch (this.openType)
		{
		case 0:
			this.tagPages[0].gameObject.SetActive(true);
			this.tagPages[1].gameObject.SetActive(false);
			this.tagPages[2].gameObject.SetActive(false);
			this.tagPages[3].gameObject.SetActive(false);
			this.tagPages[4].gameObject.SetActive(false);
			this.InitInfo();
			break;
		case 1:
			this.tagPages[0].gameObject.SetActive(false);
			this.tagPages[1].gameObject.SetActive(true);
			this.tagPages[2].gameObject.SetActive(false);
			this.tagPages[3].gameObject.SetActive(false);
			this.tagPages[4].gameObject.SetActive(false);
			this.InitSkills();
			break;
		case 2:
			this.tagPages[0].gameObject.SetActive(false);
			this.tagPages[1].gameObject.SetActive(false);
			this.tagPages[2].gameObject.SetActive(true);
			this.tagPages[3].gameObject.SetActive(false);
			this.tagPages[4].gameObject.SetActive(false);
			this.InitBag();
			break;
		case 3:
			this.tagPages[0].gameObject.SetActive(false);
			this.tagPages[1].gameObject.SetActive(false);
			this.tagPages[2].gameObject.SetActive(false);
			this.tagPages[3].gameObject.SetActive(true);
			this.tagPages[4].gameObject.SetActive(false);
			this.InitRelations();
			break;
		case 4:
			this.tagPages[0].gameObject.SetActive(false);
			this.tagPages[1].gameObject.SetActive(false);
			this.tagPages[2].gameObject.SetActive(false);
			this.tagPages[3].gameObject.SetActive(false);
			this.tagPages[4].gameObject.SetActive(true);
			break;
		}
	}

	private void InitSkills()
	{
		if (this.bSkillInitialized)
		{
			return;
		}
		this.bSkillInitialized = true;
		// Entering the skills page on guide date year 1, month 1, day 5 advances the guide, as a
		// skill click in PlayerCharacterFrame does.
		if (App.Game.NewbieGuideMgr.IsDoingGuide)
		{
			if (App.Game.World.Year == 1 && App.Game.World.Month == 1 && App.Game.World.Day == 5)
			{
				App.Game.NewbieGuideMgr.NextStep();
			}
		}
		GameObject skillItemPrefab = Resources.Load("UI/SkillItem") as GameObject;
		// One SkillItem is made per skill ID at the grid's origin; skillGrid.Reposition below lays
		// them out.
		foreach (int skillID in this.role.skills)
		{
			GameObject skillItemGO = UnityEngine.Object.Instantiate<GameObject>(skillItemPrefab);
			SkillItem skillItem = skillItemGO.GetComponent<SkillItem>();
			SkillConfig skillConfig = App.Game.GDHolder.GetSkillConfig(skillID);
			skillItem.lb_Name.text = skillConfig.name;
			skillItem.lb_level.text = "LV. " + skillConfig.level;
			skillItem.skillID = skillID;
			skillItemGO.name = "skillItem " + skillConfig.name;
			skillItemGO.transform.parent = this.skillGrid.transform;
			skillItemGO.transform.localScale = new Vector3(1f, 1f, 1f);
			skillItemGO.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		// The name label stays empty until ShowSkillInfo fills it for a clicked skill.
		this.selectedSkillName.text = "";
		this.skillGrid.Reposition();
	}

	/// <summary>
	/// Reached from PlayerCharacterFrame's ClickSkillMsg handler. It shows the name and level, so a
	/// level 3 skill named Fry reads "Fry LV.3", and adds a suffix when bPlayerCanLearn is set. It
	/// then rebuilds the dish list from skillConfig.dishes.
	/// </summary>
	private void ShowSkillInfo(int skillID)
	{
		SkillConfig skillConfig = App.Game.GDHolder.GetSkillConfig(skillID);
		Logger.Log("点击技能 " + skillConfig.name);
		this.selectedSkillName.text = skillConfig.name + " LV." + skillConfig.level;
		if (skillConfig.bPlayerCanLearn)
		{
			this.selectedSkillName.text += "  可制作的菜品";
		}
		for (int i = 0; i < this.dishBySkillGrid.transform.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.dishBySkillGrid.transform.GetChild(i).gameObject);
		}
		// Destroy only takes effect at the end of the frame, so the children are detached now to
		// keep Reposition and the new items from meeting the old ones.
		this.dishBySkillGrid.transform.DetachChildren();
		this.dishBySkillGrid.Reposition();
		GameObject dishItemPrefab = Resources.Load("UI/DishBySkillItem") as GameObject;
		foreach (int dishID in skillConfig.dishes)
		{
			GameObject dishItemGO = UnityEngine.Object.Instantiate<GameObject>(dishItemPrefab);
			dishItemGO.GetComponent<DishBySkillItem>().Init(dishID);
			dishItemGO.transform.parent = this.dishBySkillGrid.transform;
			dishItemGO.transform.localScale = new Vector3(1f, 1f, 1f);
			dishItemGO.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		this.dishBySkillGrid.Reposition();
	}

	private void InitRelations()
	{
		// A missing prefab returns before the flag is set, so nothing is built and a later visit
		// checks again.
		if (this.npcInfoPrefab == null)
		{
			return;
		}
		if (this.bRelationInitialized)
		{
			return;
		}
		this.bRelationInitialized = true;
		if (this.role.Father != null)
		{
			GameObject npcItem = UnityEngine.Object.Instantiate<GameObject>(this.npcInfoPrefab);
			npcItem.transform.parent = this.parents.transform;
			// Portraits are scaled by relationNPCScale; with the default 0.2 they show at a fifth
			// of prefab size.
			npcItem.transform.localScale = new Vector3(this.relationNPCScale, this.relationNPCScale, 1f);
			roleImageNGUINew roleImage = npcItem.GetComponent<roleImageNGUINew>();
			roleImage.SetBodyParts(this.role.Father.bodyParam, this.role.Father.gender, this.role.Father.GetFullName());
		}
		if (this.role.Mother != null)
		{
			GameObject npcItem = UnityEngine.Object.Instantiate<GameObject>(this.npcInfoPrefab);
			npcItem.transform.parent = this.parents.transform;
			npcItem.transform.localScale = new Vector3(this.relationNPCScale, this.relationNPCScale, 1f);
			roleImageNGUINew roleImage = npcItem.GetComponent<roleImageNGUINew>();
			roleImage.SetBodyParts(this.role.Mother.bodyParam, this.role.Mother.gender, this.role.Mother.GetFullName());
		}
		this.parents.Reposition();
		// Children and friends are stored as IDs and looked up through World.GetCharacterByID.
		foreach (int childID in this.role.children)
		{
			Sandbox.Character child = App.Game.World.GetCharacterByID(childID);
			GameObject npcItem = UnityEngine.Object.Instantiate<GameObject>(this.npcInfoPrefab);
			npcItem.transform.parent = this.children.transform;
			npcItem.transform.localScale = new Vector3(this.relationNPCScale, this.relationNPCScale, 1f);
			roleImageNGUINew roleImage = npcItem.GetComponent<roleImageNGUINew>();
			roleImage.SetBodyParts(child.bodyParam, child.gender, child.GetFullName());
		}
		this.children.Reposition();
		if (this.role.Spouse != null)
		{
			GameObject npcItem = UnityEngine.Object.Instantiate<GameObject>(this.npcInfoPrefab);
			npcItem.transform.parent = this.spouse.transform;
			npcItem.transform.localScale = new Vector3(this.relationNPCScale, this.relationNPCScale, 1f);
			roleImageNGUINew roleImage = npcItem.GetComponent<roleImageNGUINew>();
			roleImage.SetBodyParts(this.role.Spouse.bodyParam, this.role.Spouse.gender, this.role.Spouse.GetFullName());
		}
		this.spouse.Reposition();
		foreach (int friendID in this.role.friends)
		{
			Sandbox.Character friend = App.Game.World.GetCharacterByID(friendID);
			GameObject npcItem = UnityEngine.Object.Instantiate<GameObject>(this.npcInfoPrefab);
			npcItem.transform.parent = this.friends.transform;
			npcItem.transform.localScale = new Vector3(this.relationNPCScale, this.relationNPCScale, 1f);
			roleImageNGUINew roleImage = npcItem.GetComponent<roleImageNGUINew>();
			// Friends get a portrait without a name, unlike parents, children and the spouse.
			roleImage.SetBodyParts(friend.bodyParam, friend.gender, string.Empty);
		}
		this.friends.Reposition();
	}

	private void InitBag()
	{
		if (this.bBagInitialized)
		{
			return;
		}
		this.bBagInitialized = true;
		// Clears earlier items the same way ShowSkillInfo clears dishes: destroy, then detach at
		// once.
		for (int i = 0; i < this.bagItemsGrid.transform.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.bagItemsGrid.transform.GetChild(i).gameObject);
		}
		this.bagItemsGrid.transform.DetachChildren();
		this.bagItemsGrid.Reposition();
		foreach (int num in this.role.itemsInBag.Keys)
		{
			int count = this.role.itemsInBag[num];
			this.AddBagItem(num, count);
		}
		// An empty bag shows lb_emptyBag, which Awake hid.
		if (this.role.itemsInBag.Keys.Count == 0)
		{
			this.lb_emptyBag.gameObject.SetActive(true);
		}
		UIPanel uipanel = NGUITools.FindInParents<UIPanel>(this.bagItemsGrid.gameObject);
		Vector2 viewSize = uipanel.GetViewSize();
		Vector4 baseClipRegion = uipanel.baseClipRegion;
		// For a vertical, top-pivoted grid, the first row is placed half a cell below the top of
		// the panel's view. Example: view height 400, cell height 100 and clip y 0 give y = 200 -
		// 50 = 150.
		if (this.bagItemsGrid.arrangement == UIGrid.Arrangement.Vertical && this.bagItemsGrid.pivot == UIWidget.Pivot.Top)
		{
			Vector3 localPosition = this.bagItemsGrid.transform.localPosition;
			float y = viewSize.y * 0.5f - this.bagItemsGrid.cellHeight * 0.5f + baseClipRegion.y;
			this.bagItemsGrid.transform.localPosition = new Vector3(localPosition.x, y, localPosition.z);
		}
	}

	/// <summary>
	/// Builds a bag entry from a PBViewBagItem; InitBag uses the ID and count overload below.
	/// </summary>
	private void AddBagItem(PBViewBagItem item)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.bagItemsPrefab);
		gameObject.transform.parent = this.bagItemsGrid.transform;
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.GetComponent<BagItem>().Initialized(item);
	}

	/// <summary>
	/// Creates one BagItem under bagItemsGrid with the given ID and count.
	/// </summary>
	private void AddBagItem(int bagItemId, int count)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.bagItemsPrefab);
		gameObject.transform.parent = this.bagItemsGrid.transform;
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.GetComponent<BagItem>().Initialize(bagItemId, count);
	}

	public void InitInfo()
	{
		// A null role returns before the flag is set, so a later call can still fill the page.
		if (this.role == null)
		{
			return;
		}
		if (this.bInfoInitialized)
		{
			return;
		}
		this.bInfoInitialized = true;
		this.selfImg.SetBodyParts(this.role.bodyParam, this.role.gender, string.Empty);
		this.fullName.text = this.role.GetFullName();
		this.gender.text = this.role.GetGenderString();
		this.age.text = this.role.GetAgeString();
		this.looking.text = this.role.GetLookingString();
		this.charm.text = this.role.GetCharmString();
		this.disposition.text = this.role.GetDispositionString();
		this.goodness.text = this.role.GetGoodnessString();
		DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
		// A grandGoal above zero picks a motto and a goal line by its value; otherwise a default
		// grey prompt is shown with no goal line.
		if (dataSysUser.viewUser.grandGoal > 0)
		{
			string motto = string.Empty;
			string goalProgress = string.Empty;
			switch (dataSysUser.viewUser.grandGoal)
			{
			case 1:
				motto = "人生格言： 没有钱是万万不能的";
				goalProgress = "赚取[ff0000]1千万[-]资金 未完成";
				break;
			case 2:
				motto = "人生格言：美食才是我的追求";
				goalProgress = " 习得[ff0000]200种[-]菜品 未完成";
				break;
			case 4:
				motto = "人生格言：家和万事兴";
				goalProgress = "[ff0000]求婚成功[-] 未完成";
				break;
			case 5:
				motto = "人生格言：四海之内皆兄弟";
				goalProgress = "获得[ff0000]20位[-]好友 未完成";
				break;
			case 6:
				motto = "人生格言：我就是情圣";
				goalProgress = "获得[ff0000]10位[-]红颜知己 未完成";
				break;
			}
			// NGUI colour markup wraps the motto in grey, and [-] ends the colour.
			this.goalLabel.text = "[333333]" + motto + "[-]";
			this.goalComplete.text = "[333333]" + goalProgress + "[-]";
		}
		else
		{
			this.goalLabel.text = "[333333]今天做些什么好呢？[-]";
			this.goalComplete.text = string.Empty;
		}
	}

	/// <summary>
	/// Reached from the frame's PlayerShowMoreSkillHintMsg handler; each call flips the hint
	/// group's visibility.
	/// </summary>
	private void ShowMoreSkill()
	{
		if (this.moreSkillHintGroup.activeSelf)
		{
			this.moreSkillHintGroup.SetActive(false);
		}
		else
		{
			this.moreSkillHintGroup.SetActive(true);
		}
	}

	/// <summary>
	/// Called from PlayerCharacterFrame.OnActivated during the guide. Invoke finds DoNextNBStep by
	/// its name string after one second, so the two names must stay in step.
	/// </summary>
	private void PendingDoNextNBStep()
	{
		base.Invoke("DoNextNBStep", 1f);
	}

	private void DoNextNBStep()
	{
		App.Game.NewbieGuideMgr.NextStep();
	}
}
