/*
 * Fills one instruction row. Initialize picks the target object by instruction category, and for
 * shop instructions InitShopInstruction writes the instruction name and up to two value labels.
 * The values come from the instruction's int list starting at startIndex, except for the
 * price-change and service-time kinds, which read from index 0.
 */
using UnityEngine;

/// <summary>
/// 指令显示
/// </summary>
public class InstructionItem : MonoBehaviour {

    public UILabel lb_objName;
    public UILabel lb_instrction;
    public UILabel[] lb_str;

    void Awake()
    {
        // A blank placeholder prefab holds no value labels: the two an instruction shows at most
        // ("lb_str0", "lb_str1") are made here.
        if (lb_str.Length == 0)
            lb_str = new UILabel[] { transform.Find("lb_str0").GetComponent<UILabel>(), transform.Find("lb_str1").GetComponent<UILabel>() };
    }

    /// <summary>
    /// Company and employee instructions set only the target's name. The instruction and value
    /// labels keep their existing text.
    /// </summary>
    public void Initialize(Managable obj, Instruction ins, int startIndex)
    {
        //对使用者的指令
        if (InstructionModifier.IsCompanyInstruction(ins.type))
        {
            Company data = obj as Company;
            lb_objName.text = data.Name;
        }
        //对商店的指令
        else if (InstructionModifier.IsShopInstruction(ins.type))
        {
            Shop data = obj as Shop;
            InitShopInstruction(data, ins, startIndex);
        }
        //对员工的指令
        else if(InstructionModifier.IsEmployeeInstruction(ins.type))
        {
            Employee data = obj as Employee;
            lb_objName.text = data.Name;
        }
    }

    private void InitShopInstruction(Shop data, Instruction ins, int startIndex)
    {
        lb_objName.text = data.Name;
        lb_instrction.text = InstructionModifier.GetInstrucionName(ins.type);

        if (ins.type == InstructionType.Ins_shop_ChangePriceDishOnMenu)
        {
            foreach (PBViewDish d in data.Data.dishesOnMenu)
            {
                // Finds the menu dish whose id equals the first value. If none matches, the first
                // value label keeps its old text.
                if (d.id == ins._intValue[0])
                {
                    lb_str[0].text = d.name;
                    break;
                }
            }
            lb_str[1].text = "$" + ins._intValue[1];
        }
        else if (ins.type == InstructionType.Ins_shop_AddDishOnMenu)
        {
            // Add-dish values come in pairs, and startIndex picks which pair this row shows. With
            // [5, 30, 7, 45] and startIndex 2, the row shows dish 7's name and $45.
            DishConfig cfg = App.Game.GDHolder.GetDishConfig(ins._intValue[startIndex]);
            lb_str[0].text = cfg.name;
            lb_str[1].text = "$" + ins._intValue[startIndex + 1];
        }
        else if (ins.type == InstructionType.Ins_shop_ServiceTime)
        {
            lb_str[0].text = UIUtil.GetServiceTimeString(ins._intValue[0], ins._intValue[1]);
        }
        else
        {
            int count = InstructionModifier.GetInstrucionDataCount(ins.type);
            // The count comes from the instruction type and must not exceed the length of lb_str,
            // which Awake fills with two labels when the array is empty.
            for (int i = 0; i < count; i++)
            {
                lb_str[i].text = ins._intValue[i + startIndex].ToString();
            }
        }
    }
}
