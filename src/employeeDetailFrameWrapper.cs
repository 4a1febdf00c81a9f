/*
 * Fills the employee-detail panel from EmployeeDetailFrame.currentEmployee when Start calls
 * RefreshUI. It sets the text labels, adds one SkillItem per manager and chef skill to skillGrid,
 * and adds one SkillItem per dish listed in each chef skill's config to dishGrid. Items are added
 * to the grids without removing any children already there. OnFrameShowAnimCompleted fades the
 * content panel in and slides it into place once the show animation ends.
 */
using UnityEngine;

public class EmployeeDetailFrameWrapper : GUIFrameWrapper
{
    public UILabel lb_name;
    public UILabel lb_gender;
    public UILabel lb_company;
    public UILabel lb_salary;
    public UILabel lb_shop;
    public UILabel lb_title;
    public UILabel lb_morale;

    public UIGrid skillGrid;
    public UIGrid dishGrid;

    public UITexture tx_picture;

    // Use this for initialization
    void Start()
    {
        RefreshUI();
    }

    void RefreshUI()
    {
        // A null employee stops the refresh before any label is set.
        if (EmployeeDetailFrame.currentEmployee == null)
        {
            Logger.LogError("EmployeeDetailFrameWrapper refreshUI error!");
            return;
        }

        // The employee's name goes into the name label.
        lb_name.text = EmployeeDetailFrame.currentEmployee.Data.name;
        lb_company.text = EmployeeDetailFrame.currentEmployee.owner.Data.name;
        lb_salary.text = "$" + EmployeeDetailFrame.currentEmployee.Data.current_salary;
        // An employee who has no shop gets an empty shop label.
        lb_shop.text = (EmployeeDetailFrame.currentEmployee.shop != null) ? EmployeeDetailFrame.currentEmployee.shop.Data.name : string.Empty;
        lb_title.text = UIUtil.GetTitleString(EmployeeDetailFrame.currentEmployee.Data.title);
        // Morale is shown out of 100, so a value of 75 becomes "75/100".
        lb_morale.text = EmployeeDetailFrame.currentEmployee.Data.current_moral + "/100";

        GameObject prefab;

        // One SkillItem prefab serves both grids; if it fails to load, only the labels are filled.
        prefab = Resources.Load("UI/SkillItem") as GameObject;
        if (prefab == null)
        {
            Logger.LogError("cannot load prefab of employee item");
            return;
        }

        // Manager skills are added before chef skills, and each group keeps its list order.
        for (int i = 0; i < EmployeeDetailFrame.currentEmployee.Data.mgr_skills.Count; i++)
        {
            PBViewEmployeeSkill skill = EmployeeDetailFrame.currentEmployee.Data.mgr_skills[i];
            GameObject new_obj = (GameObject)Instantiate(prefab);
            new_obj.transform.parent = skillGrid.transform;
            new_obj.transform.localScale = new Vector3(1f, 1f, 1f);
            new_obj.transform.localPosition = Vector3.zero;
            new_obj.GetComponent<SkillItem>().Initialize(skill);
        }

       
        for (int i = 0; i < EmployeeDetailFrame.currentEmployee.Data.chef_skills.Count; i++)
        {
            PBViewEmployeeSkill skill = EmployeeDetailFrame.currentEmployee.Data.chef_skills[i];
            GameObject new_obj = (GameObject)Instantiate(prefab);
            new_obj.transform.parent = skillGrid.transform;
            new_obj.transform.localScale = new Vector3(1f, 1f, 1f);
            new_obj.transform.localPosition = Vector3.zero;
            new_obj.GetComponent<SkillItem>().Initialize(skill);
        }

        

        skillGrid.Reposition();

        // Dish items come only from chef skills, one per dish ID in the skill's config, so a dish
        // listed by two skills appears twice.
        for (int i = 0; i < EmployeeDetailFrame.currentEmployee.Data.chef_skills.Count; i++)
        {
            PBViewEmployeeSkill skill = EmployeeDetailFrame.currentEmployee.Data.chef_skills[i];
            SkillConfig sc = App.Game.GDHolder.GetSkillConfig(skill.id);

            for(int j = 0;j<sc.dishes.Count;j++)
            {
                int dish = sc.dishes[j];

                GameObject new_obj = (GameObject)Instantiate(prefab);
                new_obj.transform.parent = dishGrid.transform;
                new_obj.transform.localScale = new Vector3(1f, 1f, 1f);
                new_obj.transform.localPosition = Vector3.zero;
                // This Initialize call takes a dish ID, not a skill.
                new_obj.GetComponent<SkillItem>().Initialize(dish);
            }
        }

        dishGrid.Reposition();
    }

    protected override void OnFrameShowAnimCompleted()
    {
        if (pl_content != null)
        {
            // Tweens the content panel over 0.1 seconds to full alpha and to its local origin;
            // nothing happens when pl_content is null.
            TweenAlpha.Begin(pl_content.gameObject, 0.1f, 1.0f);
            TweenPosition.Begin(pl_content.gameObject, 0.1f, Vector3.zero);
        }
    }
}
