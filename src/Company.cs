/*
 * Keeps a company's shops and employees as runtime objects built from its view data, and passes
 * per-frame and per-minute updates down to them. Setting Data replays the stored instructions into
 * the modifier, rebuilds both lists, and places each employee in the shop whose server id matches
 * their shopId. The hire, fire and transfer methods keep three things in step: the employee list,
 * each shop's staff, and the employee's shop reference together with the shopId and companyId in
 * its data. Each write to Cash notifies the GUI with a CashChangeMsg message.
 */
using System;
using System.Collections.Generic;
using System.Linq;


public class Company : Managable
{

    static int totalCompanyCount = 0;

    public Company()
    {
        // The modifier is bound back to this object, so its instruction methods read and write
        // this company's data record.
        myModifier = new ShopModifier();
        myModifier.ObjectToModify = this;
    }
    public PBViewCompany Data
    {
        get
        {
            return this.data as PBViewCompany;
        }

        set
        {
            data = value;

            // Each instruction goes through AddInstruction, which merges it by type and resets the
            // apply countdown to the next clock minute.
            if (data.instructions.Values.Count > 0)
            {
                foreach (Instruction ins in data.instructions.Values)
                {
                    myModifier.AddInstruction(ins);
                }
            }

            // Both lists are cleared first, so assigning Data again replaces the children instead
            // of appending duplicates.
            allShops.Clear();

            if (Data.allShops.Count > 0)
            {
                foreach (PBViewShop viewShop in Data.allShops)
                {
                    Shop shop = new Shop();
                    shop.owner = this;
                    shop.Data = viewShop;
                    allShops.Add(shop);
                }
            }

            allEmployees.Clear();
            if (Data.allEmployees.Count > 0)
            {
                foreach (PBViewEmployee viewEmployee in Data.allEmployees)
                {
                    Employee e = new Employee();
                    e.owner = this;
                    e.Data = viewEmployee;
                    allEmployees.Add(e);


                    // Shops are rebuilt before employees so FindShop can resolve shopId here. An
                    // employee whose shopId matches no shop, such as 0, stays at company level.
                    // TransferEmployeeToShop needs the employee to be in allEmployees already,
                    // which the Add just above ensures.
                    Shop s = FindShop(e.Data.shopId);

                    if (s != null)
                    {
                        TransferEmployeeToShop(e, s);
                    }

                }
            }
        }
    }
    List<Shop> allShops = new List<Shop>();


    public List<Shop> AllShops
    {
        get { return allShops; }
    }
    /// <summary>
    /// Duplicates are skipped by a reference check, so adding the same Shop twice leaves one entry.
    /// </summary>
    public void AddShop(Shop s)
    {

        if (!allShops.Contains(s))
        {
            allShops.Add(s);
        }

    }

    public void RemoveShop(Shop s)
    {
        if (allShops.Contains(s))
        {
            allShops.Remove(s);
        }

    }

    /// <summary>
    /// Linear scan that returns the first shop whose ServerID (its data id) matches, or null when
    /// none does.
    /// </summary>
    public Shop FindShop(int serverID)
    {
        Shop ret = null;
        for (int i = 0; i < allShops.Count; i++)
        {
            if (allShops[i].ServerID == serverID)
            {
                ret = allShops[i];
                break;
            }
        }

        return ret;
    }

    List<Employee> allEmployees = new List<Employee>();
    public List<Employee> AllEmployees
    {
        get
        {
            return allEmployees;
        }
    }

    public void AddEmployee(Employee e)
    {
        if (!allEmployees.Contains(e))
        {
            allEmployees.Add(e);
        }
    }


    /// <summary>
    /// The new employee joins at company level with no shop reference. TransferEmployeeToShop
    /// places them afterwards.
    /// </summary>
    public void HireEmployee(PBViewEmployee ve)
    {
        Employee e = new Employee();
        e.Data = ve;
        ve.companyId = serverID;
        e.owner = this;
        AddEmployee(e);

        e.OnGetEmployed();
    }

    /// <summary>
    /// Employees who are not in this company are ignored. The employee is removed from every shop's
    /// staff, because the company list does not record which shop holds them. Both ids are then
    /// zeroed and both references cleared.
    /// </summary>
    public void FireEmployee(Employee e)
    {
        if (allEmployees.Contains(e))
        {
            for (int i = 0; i < allShops.Count; i++)
            {
                allShops[i].RemoveStaff(e);
            }
            allEmployees.Remove(e);
            e.owner = null;
            e.Data.companyId = 0;
            e.shop = null;
            e.Data.shopId = 0;
            e.OnGetFired();
        }


    }

    /// <summary>
    /// Nothing happens unless both the employee and the shop belong to this company. Clearing the
    /// employee from every shop first keeps them on at most one shop's staff. For example, moving
    /// an employee from shop 3 to shop 5 leaves them only in shop 5, with shopId 5.
    /// </summary>
    public void TransferEmployeeToShop(Employee e, Shop shop)
    {
        if (allEmployees.Contains(e) && allShops.Contains(shop))
        {

            for (int i = 0; i < allShops.Count; i++)
            {
                allShops[i].RemoveStaff(e);
            }
            shop.AddStaff(e);
            e.shop = shop;
            e.Data.shopId = shop.ServerID;
            e.OnTransferToShop();
        }
    }

    /// <summary>
    /// The employee leaves every shop but stays employed, with shopId set to 0.
    /// </summary>
    public void TransferEmployeeToCompany(Employee e)
    {
        if (allEmployees.Contains(e))
        {
            for (int i = 0; i < allShops.Count; i++)
            {
                allShops[i].RemoveStaff(e);
            }
            e.shop = null;
            e.Data.shopId = 0;
            e.OnTransferToCompany();
        }
    }

    public Employee FindEmployee(int serverID)
    {
        Employee ret = null;
        for (int i = 0; i < allEmployees.Count; i++)
        {
            if (allEmployees[i].ServerID == serverID)
            {
                ret = allEmployees[i];
                break;
            }
        }
        return ret;
    }
    #region game logic

    /// <summary>
    /// The base call applies this company's instructions once their countdown is due. Shops are
    /// then updated, followed by employees.
    /// </summary>
    public override void Update()
    {
        base.Update();

        int i = 0;

        i = 0;
        for (; i < allShops.Count; i++)
        {
            allShops[i].Update();
        }

        i = 0;
        for (; i < allEmployees.Count; i++)
        {
            allEmployees[i].Update();
        }



    }


    /// <summary>
    /// Only shops receive the minute tick; employees get no per-minute update here.
    /// </summary>
    public void UpdatePerMinute(int minute)
    {
        int i = 0;
        i = 0;
        for (; i < allShops.Count; i++)
        {
            allShops[i].UpdatePerMinute(minute);
        }
    }
    #endregion

    public string Name
    {
        get
        {
            return Data.name;
        }
    }

    public double Cash
    {
        get
        {
            return Data.cash;
        }
        // Every assignment sends the message, even when the value does not change.
        set
        {
            Data.cash = value;
            QuickParamMsg cmsg = new QuickParamMsg("CashChangeMsg");
            App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(cmsg);
        }

    }

    public double Loan
    {
        get
        {
            return Data.loan;

        }
    }

    /// <summary>
    /// Writes cash, loan and each shop's own brief to the log; employees are not listed.
    /// </summary>
    public void Brief()
    {
        int i = 0;

        Logger.LogYellow("basic info about " + Name);
        Logger.LogYellow("-------financial------");

        Logger.LogYellow("cash:" + Cash);
        Logger.LogYellow("loan:" + Loan);

        Logger.LogYellow("-------shops-------");
        i = 0;
        for (; i < allShops.Count; i++)
        {
            allShops[i].Brief();
        }


    }


}
