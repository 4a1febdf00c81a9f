/*
 * Skill row that shows either an employee skill's name, level and experience, or just a dish name
 * with blank level and experience. A click sends ClickSkillMsg only when skillID is positive.
 */
using UnityEngine;


public class SkillItem : MonoBehaviour
{
    public UILabel lb_Name;
    public UILabel lb_level;
    public UILabel lb_exp;


    private PBViewEmployeeSkill data;

    public int skillID = 0; // only for XXXBook instance

	public void Initialize(PBViewEmployeeSkill vs)
    {
        data = vs;
        SkillConfig cfg = App.Game.GDHolder.GetSkillConfig(vs.id);
        lb_Name.text = cfg.name;
        lb_level.text = "LV." + vs.level.ToString();
        lb_exp.text = vs.exp.ToString();
    }

    // show dish skill name
    public void Initialize(int dishID)
    {
        DishConfig cfg = App.Game.GDHolder.GetDishConfig(dishID);

        this.lb_Name.text = cfg.name;
        this.lb_level.text = string.Empty;
        lb_exp.text = string.Empty;
    }

    public void OnClick()
    {
        // Neither Initialize sets skillID, so rows left at 0 ignore clicks.
        if (this.skillID <= 0)
        {
            return;
        }

        QuickParamMsg msg = new QuickParamMsg("ClickSkillMsg");
        msg._int = this.skillID;
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }
}
