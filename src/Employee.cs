/// <summary>
/// Wraps an employee's view data with links to their company, shop and config. It derives manager
/// and chef coefficients scaled by morale. EmployeeTitle gives the title codes that are stored in
/// Data.title.
/// </summary>
public class EmployeeTitle
{
    public const int untitled = 0;
    public const int chef = 1;
    public const int manager = 2;

}
public class Employee : Managable
{

    public Employee()
    {
        myModifier = new ShopModifier();
        myModifier.ObjectToModify = this;
    }
    /// <summary>
    /// Set and cleared by the company's hire, fire and transfer methods rather than by the employee
    /// itself.
    /// </summary>
    public Company owner
    {
        get;
        set;
    }
    public PeopleConfig config
    {
        get;
        set;
    }
    public Shop shop
    {
        get;
        set;
    }
    public string Name
    {
        get
        {
            return Data.name;
        }
    }
    /*
     * 职称
     * 0：无
     * 1：大厨
     *  2：经理
     */
    public int Title
    {
        get
        {
            return Data.title;
        }
        set
        {
            Data.title = value;
        }
    }
    public PBViewEmployee Data
    {
        get
        {
            return this.data as PBViewEmployee;
        }

        set
        {
            // Stored instructions are replayed into the modifier, which merges them by type and
            // resets the apply countdown.
            data = value;

            if (data.instructions.Values.Count > 0)
            {
                foreach (Instruction ins in data.instructions.Values)
                {
                    myModifier.AddInstruction(ins);
                }
            }
        }
    }

    /// <summary>
    /// Experience divided by ten, scaled by morale: with mgr_exp 50 and current_moral 80 the result
    /// is 50 / 10 × 0.8 = 4.0.
    /// </summary>
    public float MgrCoef
    {
        get
        {
            return Data.mgr_exp / 10f * this.MoralCoef;
        }
    }

    public float ChefCoef
    {
        get
        {
            return Data.chef_exp / 10f * this.MoralCoef;
        }
    }

    /// <summary>
    /// Morale as a fraction, so current_moral 100 gives 1.0 and 50 gives 0.5.
    /// </summary>
    public float MoralCoef
    {
        get
        {
            return this.Data.current_moral / 100f;
        }
    }

    public void OnGetEmployed()
    {
    }

    public void OnGetFired()
    {
    }

    public void OnTransferToCompany()
    {
    }

    public void OnTransferToShop()
    {
    }

    public void OnPromoted()
    {
    }

    public void OnDemoted()
    {
    }

    public override void Update()
    {
        base.Update();
    }


}
