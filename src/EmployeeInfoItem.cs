using UnityEngine;

/// <summary>
/// CheckEmployeeFrame左边用来显示和选择商店内的员工的图标绑定的脚本
/// </summary>
public class EmployeeInfoItem : MonoBehaviour
{
    /// <summary>
    /// Plain data holder; the fields are assigned from outside.
    /// </summary>
    public UILabel name;  //员工名称

    public roleImageNGUINew roleImg;  //员工头像
    public Sandbox.Character charInfo; //角色数据

    public PBViewEmployee employeeInfo; //员工信息
}
