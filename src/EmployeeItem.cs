/*
 * Shows an employee's name, title and shop, greyed out as "already in" when asked. In mode 0 a
 * click passes the employee to the detail frame through a static field and opens it.
 */
using UnityEngine;

public class EmployeeItem : MonoBehaviour {

    public UILabel lb_Name;
    public UILabel lb_title;
    public UILabel lb_shop;
    public UISprite spt_shop;
    private Employee data;
    private int clickBehaviorMode;

    public void Initialize(Employee ve, bool bGrey = false, int mode = 0)
    {
        data = ve;
        lb_Name.text = data.Data.name;
        lb_title.text = UIUtil.GetTitleString(data.Data.title);
        if (bGrey)
        {
            lb_shop.text = "already in";
            spt_shop.color = Color.gray;
        }
        else
        {
            // An employee without a shop gets an empty shop label and the same green tint.
            if (data.shop != null )
            {
                lb_shop.text = data.shop.Data.name;
            }
            else
            {
                lb_shop.text = string.Empty;
            }
            spt_shop.color = Color.green;
        }
        clickBehaviorMode = mode;
    }

    private void OnClick()
    {
        if (clickBehaviorMode == 0)
        {
            EmployeeDetailFrame.currentEmployee = data;
            App.Game.GUIFrameMgr.Active(GUIFrameID.EmployeeDetailFrame);
        }
    }
}
