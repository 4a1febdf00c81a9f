/*
 * Queues timed instructions on a Managable's data and executes them in bulk. Instruction type
 * codes fall into numeric bands (shop 101–199, employee 201–299, company 301–399), and each
 * modifier subclass accepts and runs its own band. Adding an instruction stores it in the data's
 * instructions dictionary, keyed by type, so at most one instruction per type is pending. Each add
 * also resets the countdown to the next clock minute. Managable.Update calls ApplyModifier once
 * that countdown reaches zero; ApplyModifier handles the stored types in ascending order and then
 * empties the dictionary through Reset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each band has an inclusive start and end code, which the range checks and the ApplyModifier
/// loops use. Ins_shop_start shares 101 with the service-time code, so that code lies inside the
/// shop band.
/// </summary>
public class InstructionType
{
    #region Ins ID

    //shop

    public const int Ins_shop_start = 101;

    //service
    public const int Ins_shop_ServiceTime = 101;        //服务的时间, 在线、外送

    //rawMaterial
    public const int Ins_shop_RawMaterialLevel = 103;   //原材料档次

    //employee
    public const int Ins_shop_AssignEmployee = 104;
    public const int Ins_shop_RetrieveEmployee = 105;
    public const int Ins_shop_AssignManager = 106;

    //equip
    public const int Ins_shop_BuyEquipment = 110;
    public const int Ins_shop_UpgradeEquipment = 111;
    public const int Ins_shop_SellEquipment = 112;

    //menu
    public const int Ins_shop_AddDishOnMenu = 120;
    public const int Ins_shop_ChangePriceDishOnMenu = 121;
    public const int Ins_shop_RemoveDishOnMenu = 122;

    /// <summary>
    /// This inclusive upper bound also limits the ShopModifier.ApplyModifier loop, so a shop code
    /// above 199 would never be handled.
    /// </summary>
    public const int Ins_shop_end = 199;



    public const int Ins_employee_start = 201;

    public const int Ins_employee_1 = 201;
    public const int Ins_employee_2 = 202;
    public const int Ins_employee_3 = 203;

    public const int Ins_employee_end = 299;


    //company
    public const int Ins_company_start = 301;
    public const int Ins_company_1 = 301;
    public const int Ins_company_2 = 302;
    public const int Ins_company_3 = 303;
    public const int Ins_company_end = 399;

    #endregion


}

/// <summary>
/// Each Managable owns one modifier. objToModify must be set before any method that calls GetData
/// on it.
/// </summary>
public abstract class InstructionModifier
{

    /// <summary>
    /// The object whose data record holds the instructions and the apply countdown.
    /// </summary>
    protected Managable objToModify;

    public abstract void HandleInstruction(Instruction ins);

    /// <summary>
    /// Inclusive band checks: type 150 is a shop instruction, while 200 and 300 fall in no band.
    /// </summary>
    public static bool IsCompanyInstruction(int type)
    {
        return type >= InstructionType.Ins_company_start &&
            type <= InstructionType.Ins_company_end;
    }

    public static bool IsShopInstruction(int type)
    {
        return type >= InstructionType.Ins_shop_start &&
            type <= InstructionType.Ins_shop_end;
    }
    public static bool IsEmployeeInstruction(int type)
    {
        return type >= InstructionType.Ins_employee_start &&
            type <= InstructionType.Ins_employee_end;
    }

    /// <summary>
    /// Display labels for three shop types; any other type gets an empty string.
    /// </summary>
    public static string GetInstrucionName(int type)
    {
        string ret = string.Empty;
        switch (type)
        {
            case InstructionType.Ins_shop_ServiceTime:
                ret = "service  time:";
                break;
            case InstructionType.Ins_shop_AddDishOnMenu:
                ret = "get new dish:";
                break;
            case InstructionType.Ins_shop_ChangePriceDishOnMenu:
                ret = "dish price change:";
                break;
        }
        return ret;
    }

    /// <summary>
    /// The number of ints one entry of the type uses: 2 for the dish add and price change, which
    /// take pairs, and 1 for every other type.
    /// </summary>
    public static int GetInstrucionDataCount(int type)
    {
        int ret = 1;
        switch (type)
        {
            case InstructionType.Ins_shop_AddDishOnMenu:
                ret = 2;
                break;
            case InstructionType.Ins_shop_ChangePriceDishOnMenu:
                ret = 2;
                break;
        }
        return ret;
    }

    /// <summary>
    /// Subclasses handle their own band first and then call this, so the queue is cleared only
    /// after execution.
    /// </summary>
    public virtual void ApplyModifier()
    {
        Reset();
    }
    public Managable ObjectToModify
    {
        get
        {
            return objToModify;
        }
        set
        {
            objToModify = value;
        }
    }


    /// <summary>
    /// The base rejects every type, so the player-issued AddInstruction does nothing on a modifier
    /// that does not override this.
    /// </summary>
    public virtual bool IsInstrucionValid(int type)
    {
        return false;
    }
    public bool HasAnyInstructions()
    {
        return objToModify.GetData().instructions.Values.Count > 0;
    }
    /// <summary>
    /// Returns null when no instruction of that type is pending.
    /// </summary>
    public Instruction GetInstruction(int type)
    {
        if (objToModify.GetData().instructions.ContainsKey(type))
        {
            return objToModify.GetData().instructions[type];
        }
        return null;
    }

    protected virtual void RefreshObjDataInstructions()
    {
    }

    /// <summary>
    /// Removing a type that is not pending does nothing.
    /// </summary>
    public void RemoveInstruction(int type)
    {
        if (objToModify.GetData().instructions.ContainsKey(type))
        {
            objToModify.GetData().instructions.Remove(type);
        }
    }

    //use this one when the quest is issued by player
    public void AddInstruction(int type, int param_int, float param_float = 0)
    {
        // Invalid types are dropped silently. If the type is already pending, its int list is
        // replaced by param_int alone and its float is overwritten. For example, adding type 103
        // with 2 and then with 3 leaves one entry holding [3].
        if (!IsInstrucionValid(type))
            return;
        if (objToModify.GetData().instructions.ContainsKey(type))
        {
            objToModify.GetData().instructions[type]._intValue.Clear();
            objToModify.GetData().instructions[type]._intValue.Add(param_int);
            objToModify.GetData().instructions[type].valueFloat = param_float;
        }
        else
        {
            Instruction ins = new Instruction();
            ins.type = type;
            ins._intValue = new List<int>();
            ins._intValue.Add(param_int);
            ins.valueFloat = param_float;
            objToModify.GetData().instructions.Add(type, ins);
        }
        // Every add restarts the countdown, so all pending instructions run together at the next
        // minute boundary after the latest add.
        RefreshTimeLeft();
    }

    //use this one when recieve an instruction from server or from data
    public void AddInstruction(Instruction ins)
    {
        // No validity check is made here. If the type is already present, the stored instance is
        // kept and its values are copied in, so other references to that instance stay current. A
        // new type stores the passed object itself.
        if (objToModify.GetData().instructions.ContainsKey(ins.type))
        {
            Instruction originalIns = objToModify.GetData().instructions[ins.type];

            originalIns.type = ins.type;
            originalIns._intValue.Clear();
            originalIns._intValue.AddRange(ins._intValue);
            originalIns.valueFloat = ins.valueFloat;
        }
        else
        {
            objToModify.GetData().instructions.Add(ins.type, ins);
        }

        RefreshTimeLeft();
    }

    //when delaytype is 0, the time will be refreshed to next minute
    //when delaytype is 1, the time will be refreshed to next hour
    protected void RefreshTimeLeft(int delayType = 0)
    {
        // A delayType other than 0 or 1 leaves both timing fields unchanged.
        if (delayType == 0)
        {
            objToModify.GetData().timeLeftToApplyInstructions = App.TimeClock.GetTimeUtilNextMinute();
            objToModify.GetData().dateTimeToApplyInstructions = App.TimeClock.GetNextMinute();
        }
        else if (delayType == 1)
        {
            objToModify.GetData().timeLeftToApplyInstructions = App.TimeClock.GetTimeUtilNextHour();
            objToModify.GetData().dateTimeToApplyInstructions = App.TimeClock.GetNextHour();
        }
    }

    /// <summary>
    /// With the dictionary empty, CheckAndApplyModifier stays idle until a new instruction is
    /// added.
    /// </summary>
    public void Reset()
    {
        objToModify.GetData().timeLeftToApplyInstructions = 0;
        objToModify.GetData().instructions.Clear();
    }
}

public class ShopModifier : InstructionModifier
{


    /// <summary>
    /// Accepts every code from 101 through 299, which covers both the shop and the employee bands.
    /// </summary>
    public override bool IsInstrucionValid(int type)
    {
        if (type >= InstructionType.Ins_shop_start &&
            type <= InstructionType.Ins_employee_end)
            return true;
        return false;
    }
    public override void ApplyModifier()
    {
        // The method returns before base.ApplyModifier, so in this case the queued instructions
        // are left in place.
        if (objToModify == null || !(objToModify is Shop))
        {
            Logger.LogError("shop modifer ApplyModifier falied! shop is null!");
            return;
        }
        Logger.LogYellow("apply modifier at " + Time.realtimeSinceStartup);
        Shop shop = objToModify as Shop;
        UIUtil.ShowToast("instructions of " + shop.Name + " have been executed!");
        // Ascending order runs service time (101) and raw material (103) before dish adds (120)
        // and price changes (121). Only 101–199 is visited, and the base call then empties the
        // whole dictionary.
        for (int i = InstructionType.Ins_shop_start; i <= InstructionType.Ins_shop_end; i++)
        {
            if (objToModify.GetData().instructions.ContainsKey(i))
            {
                HandleInstruction(objToModify.GetData().instructions[i]);
            }
        }

        base.ApplyModifier();
    }

    /// <summary>
    /// Shop codes without a case, such as 104–112 and 122, are skipped here and then discarded by
    /// Reset.
    /// </summary>
    public override void HandleInstruction(Instruction ins)
    {
        Shop shop = objToModify as Shop;
        switch (ins.type)
        {
            case InstructionType.Ins_shop_ServiceTime:
                ChangeSeriveTime(ins);
                break;
            case InstructionType.Ins_shop_RawMaterialLevel:
                shop.ApplyChangeRowMaterialLevel(ins._intValue[0]);
                break;
            case InstructionType.Ins_shop_AddDishOnMenu:
                AddDishOnMenu(ins);
                break;
            case InstructionType.Ins_shop_ChangePriceDishOnMenu:
                ChangePriceDishOnMenu(ins);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// _intValue must hold two ints: [0] is the start time and [1] is the end time. After they are
    /// applied, the instance is zeroed and the shop detail view is told to refresh.
    /// </summary>
    private void ChangeSeriveTime(Instruction ins)
    {
        Shop shop = objToModify as Shop;
        shop.ApplyChangeServiceStartTime(ins._intValue[0]);
        shop.ApplyChangeServiceEndTime(ins._intValue[1]);
        ins.type = 0;
        ins._intValue.Clear();
        QuickParamMsg msg = new QuickParamMsg("RefreshCurrentShopDetailMsg");
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }

    /// <summary>
    /// _intValue holds (dish config id, price) pairs and must have an even count. For example, [12,
    /// 30, 15, 45] adds config 12 at price 30 and config 15 at price 45. Each new dish gets a
    /// generated id and starts at popularity 1.
    /// </summary>
    private void AddDishOnMenu(Instruction ins)
    {
        Shop shop = objToModify as Shop;
        for (int i = 0; i < ins._intValue.Count; i += 2)
        {
            DishConfig dc = App.Game.GDHolder.GetDishConfig(ins._intValue[i]);
            PBViewDish dish = new PBViewDish();
            dish.id = SysUtil.GenFakeServerID();
            dish.type = dc.id;
            dish.name = dc.name;
            dish.price = ins._intValue[i+1];
            dish.popularity = 1;
            shop.Data.dishesOnMenu.Add(dish);
        }

        ins.type = 0;
        ins._intValue.Clear();

        QuickParamMsg msg = new QuickParamMsg("RefreshCurrentShopDetailMsg");
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }

    /// <summary>
    /// Matches on the dish's generated id, not its config type, and changes only the first match.
    /// When no id matches, nothing changes, but the instruction is still cleared.
    /// </summary>
    private void ChangePriceDishOnMenu(Instruction ins)
    {
        Shop shop = objToModify as Shop;
        for( int i = 0; i < shop.Data.dishesOnMenu.Count; i++)
        {
            PBViewDish dish = shop.Data.dishesOnMenu[i];
            if (dish.id == ins._intValue[0])
            {
                dish.price = ins._intValue[1];
                break;
            }
        }
        ins.type = 0;
        ins._intValue.Clear();
        QuickParamMsg msg = new QuickParamMsg("RefreshCurrentShopDetailMsg");
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }
}

/// <summary>
/// Handles the company band, 301–399, in the same run-then-Reset order as the shop modifier.
/// </summary>
public class CompanyModifier : InstructionModifier
{
    public override bool IsInstrucionValid(int type)
    {
        if (type >= InstructionType.Ins_company_start &&
            type <= InstructionType.Ins_company_end)
            return true;
        return false;
    }
    public override void ApplyModifier()
    {
        if (objToModify == null)
        {
            Logger.LogError("shop modifer ApplyModifier falied! shop is null!");
            return;
        }
        for (int i = InstructionType.Ins_company_start; i <= InstructionType.Ins_company_end; i++)
        {
            if (objToModify.GetData().instructions.ContainsKey(i))
            {
                HandleInstruction(objToModify.GetData().instructions[i]);
            }
        }

        base.ApplyModifier();
    }

    public override void HandleInstruction(Instruction ins)
    {
        switch (ins.type)
        {
            case InstructionType.Ins_company_1:

                break;
            case InstructionType.Ins_company_2:

                break;
            case InstructionType.Ins_company_3:

                break;
            default:
                break;
        }
    }

}


/// <summary>
/// Handles the employee band, 201–299, in the same run-then-Reset order as the shop modifier.
/// </summary>
public class EmployeeModifier : InstructionModifier
{
    public override bool IsInstrucionValid(int type)
    {
        if (type >= InstructionType.Ins_employee_start &&
            type <= InstructionType.Ins_employee_end)
            return true;
        return false;
    }
    public override void ApplyModifier()
    {
        if (objToModify == null)
        {
            Logger.LogError("shop modifer ApplyModifier falied! shop is null!");
            return;
        }
        for (int i = InstructionType.Ins_employee_start; i <= InstructionType.Ins_employee_end; i++)
        {
            if (objToModify.GetData().instructions.ContainsKey(i))
            {
                HandleInstruction(objToModify.GetData().instructions[i]);
            }
        }

        base.ApplyModifier();
    }

    public override void HandleInstruction(Instruction ins)
    {
        switch (ins.type)
        {
            case InstructionType.Ins_employee_1:

                break;
            case InstructionType.Ins_employee_2:

                break;
            case InstructionType.Ins_employee_3:

                break;
            default:
                break;
        }
    }

}
