/*
 * Shows an employee's name and keeps the employee passed to Initialize.
 */
using UnityEngine;
//厨师-商品库制作相关代码

public class ChefForDishItem : MonoBehaviour {

    public UILabel lb_Name;
    private Employee data;

    public void Initialize(Employee vs)
    {
        data = vs;
        lb_Name.text = vs.Name;
    }
}
