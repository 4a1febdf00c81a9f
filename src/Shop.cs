/*
 * Models one restaurant shop in the business simulation. It keeps staff whose manager and chef are
 * set by the promote methods, and derives customer flow, daily income, costs and profit from the
 * menu, hours and rent in its PBViewShop data. Player choices such as the raw material level queue
 * instructions on the shop's modifier, while the ApplyChange methods write the data. Each
 * per-minute tick adds a share of daily income to the owning company's cash during opening hours
 * and pays the daily cost at closing. CollectRevenue credits the time between two moments in one
 * go.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Shop : Managable
{
    /// <summary>
    /// Multiplies the smaller of service capacity and location flow in CurrentCustomFlow.
    /// </summary>
    protected const int CustomFlowCoef = 10;
	public class RawMaterialLevel
    {
		/// <summary>
		/// Grades run from worst 1 to super 5; the level scales RawMaterialCost linearly.
		/// </summary>
		public const int super = 5;
		public const int fine = 4;
		public const int common = 3;
		public const int bad = 2;
		public const int worst = 1;
	}

	public class ShopEquipment
    {
		public int equipmentID;
		public int level;
		public int mantianance;
	}

	private float current_DishReputation;
	private float current_ServiceReputation;
	private float current_EnvironmentReputation;

	protected bool bOpening = false;

  	protected List<Employee> staff = new List<Employee>();
    public Shop()
    {
        // myModifier comes from the base class; ObjectToModify is pointed at this shop before any
        // instruction is added.
        myModifier = new ShopModifier();
        myModifier.ObjectToModify = this;
    }

    public Company owner { get; set; }
    public ShopConfig config { get; set; }
    public PBViewShop Data
    {
        get
        {
            return data as PBViewShop;
        }
        set
        {
            data = value;
            // Every instruction already stored in the assigned data is queued on the modifier.
            if (data.instructions.Values.Count > 0)
            {
                foreach (Instruction instr in data.instructions.Values)
                {
                    myModifier.AddInstruction(instr);
                }
            }
        }
    }

    public string Name
    {
        get { return Data.name; }
    }

    public bool IsDishOnMenu( int dish)
    {
        bool bExist = false;
        for (int i = 0; i < Data.dishesOnMenu.Count; i++)
        {
            if (Data.dishesOnMenu[i].type == dish)
            {
                bExist = true;
                break;
            }
        }
        return bExist;
    }

    public void AddStaff(Employee e)
    {
        // Ignores an employee already on staff, so the list holds no duplicates.
        if (!staff.Contains(e))
        {
            staff.Add(e);
        }
    }

    public void RemoveStaff(Employee e)
    {
        if (staff.Contains(e))
        {
            staff.Remove(e);
        }
    }
    public List<Employee> Staff
    {
        get { return staff; }
    }

    public void PromoteToManager(Employee e)
    {
        // Does nothing for someone not on staff. Every current manager is demoted first, including
        // e if it already is one, so e then gets OnDemoted before OnPromoted.
        if (staff.Contains(e))
        {
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].Title == EmployeeTitle.manager)
                {
                    staff[i].Title = EmployeeTitle.untitled;
                    staff[i].OnDemoted();
                }
            }
            e.Title = EmployeeTitle.manager;
            e.OnPromoted();
        }
    }

    public void PromoteToChef(Employee e)
    {
        // Same pattern as PromoteToManager, for the chef title.
        if (staff.Contains(e))
        {
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].Title == EmployeeTitle.chef)
                {
                    staff[i].Title = EmployeeTitle.untitled;
                    staff[i].OnDemoted();
                }
            }
            e.Title = EmployeeTitle.chef;
            e.OnPromoted();
        }
    }


    public int RowMaterialLevel
    {
        get
        {
            return Data.rawMaterialLevel;
        }
        set
        {
			// Leaves Data unchanged: it queues an Ins_shop_RawMaterialLevel instruction with the
			// value, while the getter reads Data, which ApplyChangeRowMaterialLevel writes.
			myModifier.AddInstruction(InstructionType.Ins_shop_RawMaterialLevel, value, 0);
        }
    }
    /// <summary>
    /// Apply Change by Request from FrontEnd
    /// </summary>
    public void ApplyChangeRowMaterialLevel(int level)
    {
        Data.rawMaterialLevel = level;
    }

    public int ServiceStartTime
    {
        get { return Data.serviceStartTime; }
    }
    /// <summary>
    /// Apply Change by Request from FrontEnd
    /// </summary>
    public void ApplyChangeServiceStartTime(int time)
    {
        Data.serviceStartTime = time;
    }

    public int ServiceEndTime
    {
        get { return Data.serviceEndTime; }
    }
    /// <summary>
    /// Apply Change by Request from FrontEnd
    /// </summary>
    public void ApplyChangeServiceEndTime(int time)
    {
        Data.serviceEndTime = time;
    }

    public int TotalServiceTime
    {
        get
        {
            // Whole hours open, so 9 to 21 gives 12. The per-minute and catch-up income formulas
            // divide by it in int arithmetic, so it must not be 0.
            return Data.serviceEndTime - Data.serviceStartTime;
        }
    }

    /// <summary>
    /// Adds AM below hour 12 and PM otherwise without converting to a 12-hour clock, so 9 to 21
    /// reads "9 AM ~ 21 PM".
    /// </summary>
    public string GetServiceTimeString()
    {
        string ret = string.Empty;
        ret = ServiceStartTime.ToString();
        if (ServiceStartTime < 12)
        {
            ret += " AM";
        }
        else
        {
            ret += " PM";
        }
        ret += " ~ " + ServiceEndTime;
        if (ServiceEndTime < 12)
        {
            ret += " AM";
        }
        else
        {
            ret += " PM";
        }
        return ret;
    }

    public int CurrentCustomFlow
    {
        get
        {
           // For example, capacity 8 and location flow 12 give 8 times 10, or 80.
           return Mathf.Min(Data.service_capacity, Data.custom_flow_by_location) * CustomFlowCoef;
        }
    }

    public Employee CurManager
    {
        get
        {
            // Returns the first employee titled manager in staff order, or null if there is none.
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].Title == EmployeeTitle.manager)
                {
                    return staff[i];
                }
            }
            return null;
        }
    }
    public Employee CurChef
    {
        get
        {
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].Title == EmployeeTitle.chef)
                {
                    return staff[i];
                }
            }
            return null;
        }

    }

    public int BasicIncome
    {
        get
        {
            float income = 0;
            // Sum of price times popularity over the menu, truncated to int; an empty menu gives
            // 0.
            for (int i = 0; i < Data.dishesOnMenu.Count; i++)
            {
                income += Data.dishesOnMenu[i].price * Data.dishesOnMenu[i].popularity;
            }

            return (int)income;
        }
    }

	public int Income
    {
        get
        {
            // Daily income: BasicIncome times flow times (1 plus the manager coefficient, which is
            // 0 with no manager) times hours open. For example, 50 * 80 * 1 * 12 = 48000.
            Employee m = CurManager;
            float mcoef = m != null ? m.MgrCoef : 0;
            mcoef += 1; 
            int c = (int)(BasicIncome * CurrentCustomFlow * mcoef * TotalServiceTime);
			
            return c;
        }
	}


	public int HumanCost
    {
        get {
            float salary = 0;
            for (int i = 0; i < staff.Count; i++)
            {
                salary += staff[i].Data.current_salary;
            }

            return (int)salary; 
        }
    }

	public int RentCost
    {
        get { return Data.rentPerDay; }
    }

    public int MaintainanceCost
    {
        get {
            float cost = 0;

            return (int)cost;
        }
    }

    public int RawMaterialCost
    {
        get
        {
            float itemCost = 0;
            // Each dish's ingredient price times the raw material level is summed, then scaled by
            // hours and flow as in Income. For example, prices 3 and 5 at level 3 give 24, and 24
            // * 12 hours * 80 = 23040.
            float rawLevelCoef = 1 * Data.rawMaterialLevel;
            for (int i = 0; i < Data.dishesOnMenu.Count; i++)
            {
                // Dish configs are looked up by dish type through the game's design holder.
                DishConfig dish = App.Game.GDHolder.GetDishConfig(Data.dishesOnMenu[i].type);
                itemCost += dish.GetIngredientPrice() * rawLevelCoef;
            }
            itemCost *= TotalServiceTime * CurrentCustomFlow;
            return (int)itemCost;
        }
    }

    public int TotalCost
    {
        get
        {
            int totalCost = 0;
            totalCost += HumanCost + RentCost + MaintainanceCost + RawMaterialCost;
            return totalCost;
        }
    }

    public int Profit
    {
        get
        {
            return Income - TotalCost;
        }
    }
    public float DishQualityCoefByChef( int dishID)
    {
        // A dish no employee has a skill in keeps 1. A matching skill gives (1 + level/10) times
        // that employee's morale coefficient, and a later match in staff order overwrites an
        // earlier one. For example, level 5 with morale 1.2 gives 1.8.
        float coef = 1;
        for (int i = 0; i < staff.Count; i++)
        {
            Employee e = staff[i];
            for (int ii = 0; ii < e.Data.chef_skills.Count; ii++)
            {
                PBViewEmployeeSkill skill = e.Data.chef_skills[ii];
                if (skill.type == dishID)
                {
                    coef = (1 + (float)skill.level / 10) * e.MoralCoef;
                }
            }
        }
        return coef;
    }
    //how much reputation you get after serving one cutotomer
    public float DishReputationIncrement
    {
        get {
            // Adds each menu dish's chef coefficient, so a dish with no skilled cook adds 1.
            float inc = 0;
            for (int i = 0; i < Data.dishesOnMenu.Count; i++)
            {
                int id = Data.dishesOnMenu[i].type;
                inc += DishQualityCoefByChef(id);
            }
            return inc; 
        }
    }

	public override void Update()
	{
		base.Update();
	}

	public void UpdatePerMinute( int minute)
	{
		UpdateBusiness(minute);
	}

	public bool IsOpening
	{
		get 
		{
			// Open from the start hour up to but not including the end hour, judged by the hour of
			// the clock's frame time.
			DateTime now = SysUtil.LongToDateTime(App.TimeClock.FrameTime);
			if (now.Hour >= Data.serviceStartTime && 
				now.Hour < Data.serviceEndTime )
			{
				return true;
			}
			return false;
		}
	}

	protected bool IsJustClosed
	{
		get
		{
			// Reading it clears bOpening whenever it returns true, so it is true only at minute 0
			// of the end hour and at most once until the shop is open again.
			DateTime now = SysUtil.LongToDateTime(App.TimeClock.FrameTime);
			if (now.Hour == Data.serviceEndTime && 
				now.Minute == 00 && 
				bOpening)
			{
				bOpening = false;
				return true;
			}
			return false;
		}
	}

	protected void UpdateBusiness( int minute)
	{
		// bOpening is set only while open, so the closing branch needs an earlier open tick. At
		// closing one more minute is credited and the whole TotalCost is paid once.
		if( IsOpening)
		{
			CollectMinuteIncome( minute);
			bOpening = true;
		}
		else if( IsJustClosed)
		{
			CollectMinuteIncome( 1);
			PayDailyCost();
		}
	}

	protected void CollectMinuteIncome(int minute = 1)
	{
		// minute * Income and the division by TotalServiceTime are int arithmetic, which truncates
		// before the float division by 60. For example, 1 minute of 48000 over 12 hours gives 4000
		// / 60, about 66.67.
		double incomePerMinute = minute * Income / TotalServiceTime / 60f;
		CollectIncome(incomePerMinute);
	}

	protected void CollectIncome( double income)
	{
		// The owning company receives the cash, so owner must be set before any income is
		// collected.
		owner.Cash += income;

		Data.timeLastCollect = App.TimeClock.FrameTime;

		Logger.LogGreen(Name + " earns money: " + income);
	}

	protected void PayDailyCost()
	{
		// TotalCost is recomputed twice from the current data, once to pay and once to log.
		owner.Cash -= TotalCost;
		Logger.LogRed(Name + " pay cost: " + TotalCost);
	}

	public void CollectRevenue( DateTime lastCollectDT, DateTime nowDT)
	{
		// Turns the gap into open hours plus loose minutes. Across days it adds open time after
		// the last collection, the full TotalServiceTime for each day in between, and open time
		// before now. For example, with hours 9 to 21, day 1 at 18:30 to day 3 at 11:20 gives 2h30
		// + 12h + 2h20, or 16 hours 50 minutes.
		DateTime lastTimeInDT = lastCollectDT;
		DateTime nowInDT = nowDT;
        int totalDays = (nowInDT.Date - lastTimeInDT.Date).Days;

        int hour2Collect = 0;
        int minute2Collect = 0;
        if (totalDays > 0 )
        {
            // Open time today before now: the hours since opening plus the current minutes, or the
            // full day once now is at or after closing.
            if ( nowInDT.Hour > Data.serviceStartTime)
            {
				if(nowInDT.Hour < Data.serviceEndTime )
				{
					hour2Collect += nowInDT.Hour - Data.serviceStartTime;
					minute2Collect += nowInDT.Minute;
				}
				else
				{
					hour2Collect += TotalServiceTime;
					minute2Collect += 0;
				}
            }
            // Open time on the last collection's day: the hours after its hour until closing plus
            // the rest of its hour; a collection in or before the opening hour counts the whole
            // day.
            if (lastTimeInDT.Hour > Data.serviceStartTime)
            {
				if(lastTimeInDT.Hour < Data.serviceEndTime )
				{
					hour2Collect += Data.serviceEndTime - lastTimeInDT.Hour - 1;
					minute2Collect += 60 - lastTimeInDT.Minute;
				}
            }
            else
            {
                hour2Collect += TotalServiceTime;
                minute2Collect += 0;
            }
            if (totalDays > 1)
            {
                hour2Collect += TotalServiceTime * (totalDays -1);
            }
        }
        else
        {
            // A collection before opening moves to the opening hour, so only open time is counted.
            if (lastTimeInDT.Hour < Data.serviceStartTime)
            {
                lastTimeInDT = lastTimeInDT.Date.AddHours(Data.serviceStartTime);
            }
            if (nowInDT.Hour > Data.serviceStartTime)
            {
				if(nowInDT.Hour < Data.serviceEndTime )
				{
					if( nowInDT.Hour > lastTimeInDT.Hour )
					{
						// Same day: the partial start and end hours go into minutes, e.g. 10:40 to
						// 13:15 gives 2 hours and 20 + 15 minutes.
						hour2Collect += ( nowInDT.Hour - lastTimeInDT.Hour - 1);
						minute2Collect += 60 - lastTimeInDT.Minute + nowInDT.Minute;
					}
					else
					{
						// Same hour: only the minute difference counts.
						minute2Collect += (nowInDT.Minute - lastTimeInDT.Minute);
					}
				}
				else if( lastTimeInDT.Hour < Data.serviceEndTime)
				{
					// Now is at or after closing, so count from the last collection to closing;
					// for example, 19:10 with closing 21 gives 1 hour and 50 minutes.
					hour2Collect += (Data.serviceEndTime - lastTimeInDT.Hour - 1);
					minute2Collect += 60 - lastTimeInDT.Minute;
				}
            }
        }

		Logger.LogYellow("--------------------");

		Logger.LogYellow("last collect " + lastCollectDT);
		Logger.LogYellow("now " + nowDT);
		Logger.LogYellow("should collect income for " + hour2Collect + " hours and " + minute2Collect + " minutes");

		double incRev = CalculateRevenueByTime(hour2Collect, minute2Collect);
		CollectIncome( incRev);
	}

	protected double CalculateRevenueByTime( int hours, int minutes)
	{
		// Minutes may exceed 60, since they are folded into the total. (hours * 60 + minutes) *
		// Income is int arithmetic and must fit in int. For example, 1010 minutes at 48000 over 12
		// hours gives 4040000 / 60, about 67333.
		return (hours * 60 + minutes) * Income / TotalServiceTime / 60f;
	}

    public void Brief()
    {
        // Logs a summary; untitled staff get an empty title, and the estimates are daily figures.
        Logger.LogYellow("name: " + Name);

        Logger.LogYellow("staff list");
        for (int i = 0; i < staff.Count; i++)
        {
            Employee e = staff[i];
            string title = string.Empty;
            if (e.Title == EmployeeTitle.manager)
            {
                title = "Manager";
            }
            else if (e.Title == EmployeeTitle.chef)
            {
                title = "Chef";
            }

            Logger.LogYellow(e.Name + "  " + title + " salary:" + e.Data.current_salary);
        }

        Logger.LogYellow("dishes on menu");
        for (int i = 0; i < Data.dishesOnMenu.Count; i++)
        {
            PBViewDish d = Data.dishesOnMenu[i];
			DishConfig cfd = App.Game.GDHolder.GetDishConfig( d.type);
            Logger.LogYellow(cfd.name + " price:" + d.price + " popularity:" + d.popularity);
        }

        Logger.LogYellow("raw material level:" + Data.rawMaterialLevel);

        Logger.LogYellow("open from " + Data.serviceStartTime + " util " + Data.serviceEndTime + " o'clock");

        Logger.LogYellow("estimated income per day:" + Income);
        Logger.LogYellow("estimated cost:" + TotalCost);
        Logger.LogYellow("estimated profit:" + Profit);
    }
}
