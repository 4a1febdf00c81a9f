/*
 * Fills the skill detail panel from CheckSkillDetailFrame.skillCfg when the frame calls RefreshUI:
 * a title with the skill's name and level, two status labels, and one dish item per dish id the
 * skill lists.
 */
using System;
using UnityEngine;

public class CheckSkillDetailWrapper : MonoBehaviour
{
	/// <summary>
	/// The grid is cleared first, so only the dishes of the current skill are shown.
	/// </summary>
	private void RefreshUI()
	{
		SkillConfig skillCfg = CheckSkillDetailFrame.skillCfg;
		// A skill named Boil at level 2 gives "Boil LV.2".
		this.selectedSkillName.text = skillCfg.name + " LV." + skillCfg.level;
		// 无 appears only when the skill lists no dishes; otherwise the label is empty.
		this.noDishLabel.text = ((skillCfg.dishes.Count <= 0) ? "无" : string.Empty);
		this.canLearnLabel.text = ((!skillCfg.bPlayerCanLearn) ? "允许的菜品（暂未开放）" : "允许的菜品（可学习）");
		GameObject dishItemPrefab = Resources.Load("UI/DishBySkillItem") as GameObject;
		// Walking from the last child down keeps the lower indices valid while detaching shrinks
		// childCount. Detaching right away matters because Destroy is deferred, and Reposition
		// would otherwise still count the old items.
		for (int i = this.dishBySkillGrid.transform.childCount - 1; i >= 0; i--)
		{
			Transform child = this.dishBySkillGrid.transform.GetChild(i);
			child.parent = null;
			UnityEngine.Object.Destroy(child.gameObject);
		}
		foreach (int dishID in skillCfg.dishes)
		{
			GameObject dishItemGO = UnityEngine.Object.Instantiate<GameObject>(dishItemPrefab);
			dishItemGO.GetComponent<DishBySkillItem>().Init(dishID);
			dishItemGO.transform.parent = this.dishBySkillGrid.transform;
			dishItemGO.transform.localScale = new Vector3(1f, 1f, 1f);
			dishItemGO.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		this.dishBySkillGrid.Reposition();
	}

	public UIGrid dishBySkillGrid;

	public UILabel selectedSkillName;

	public UILabel descLabel;

	public UISprite skillIcon;

	public UILabel noDishLabel;

	public UILabel canLearnLabel;
}
