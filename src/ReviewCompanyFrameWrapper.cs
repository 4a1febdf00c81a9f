/*
 * Shows a review of the player's company: headline figures, a selectable list of shops, and for
 * the selected shop its staff, its menu and its daily numbers. Start runs Initialize, which reads
 * the company from the active BuildState, fills the labels and builds one ShopItem per shop. The
 * first shop is selected automatically, and SetCurrentShop then rebuilds the employee and menu
 * grids and the shop labels. The selected shop is also copied into static fields of other frames,
 * so they work on the same shop.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ReviewCompanyFrameWrapper : GUIFrameWrapper
{
    public UILabel lb_companyName;
    public UILabel lb_cash;
    public UILabel lb_loan;
    public UILabel lb_shopCount;
    public UILabel lb_employeeCount;
    public UILabel lb_shopName;
    public UILabel lb_income_per_day;
    public UILabel lb_cost_per_day;
    public UILabel lb_profit_per_day;
    public UILabel lb_service_time;

    public Transform t_shopGrid;
    public Transform t_employeeGrid;
    public Transform t_menuGrid;
    /// <summary>
    /// Shop whose staff and menu are shown. It stays null until InitShopList selects the first
    /// shop.
    /// </summary>
    private Shop currentShop = null;
    private Company company = null;

    void Start()
    {
        this.Initialize();
    }
    void Update()
    {
    }

    public void Initialize( )
    {
        // Nothing is filled unless the active state is a BuildState with a player company, so
        // otherwise the labels keep their prefab text.
        BuildState bp = App.Game.GameStateMgr.ActiveState as BuildState;
        if(bp != null && bp.PlayerCompany != null)
        {
            company = bp.PlayerCompany;
            lb_companyName.text = company.Data.name;
            // Reads index 0, so the company must have at least one shop here.
            lb_shopName.text = company.Data.allShops[0].name;

            // "f0" rounds to a whole number, so a cash value of 1234.56 shows as "$1235".
            lb_cash.text = "$" + company.Data.cash.ToString("f0");
            lb_loan.text = "$" + company.Data.loan.ToString("f0");
            lb_shopCount.text = company.Data.allShops.Count.ToString();
            lb_employeeCount.text = company.Data.allEmployees.Count.ToString();

            this.InitShopList();
           }
    }



    void InitShopList()
    {
        GameObject shopItemResource = Resources.Load("UI/ShopItem") as GameObject;

        if (shopItemResource == null)
        {
            Logger.LogError("cannot load prefab of shop item");
            return;
        }

        for (int i = 0; i < company.AllShops.Count; i++)
        {
            Shop vs = company.AllShops[i];
            GameObject viewShop = Instantiate(shopItemResource) as GameObject;

            viewShop.transform.parent = t_shopGrid;
            // Setting the parent keeps world scale, so scale is reset to get the prefab's own size
            // inside the grid.
            viewShop.transform.localScale = new Vector3(1, 1, 1);

            ShopItem vsi = viewShop.GetComponent<ShopItem>();
            vsi.Initialize(vs, this);

            // The first shop is selected and marked while the list is built, so the details panel
            // is filled as soon as the list appears.
            if (i == 0)
            {
                SetCurrentShop(vs);
                vsi.OnSelected();

            }
        }

        UIGrid grid = t_shopGrid.GetComponent<UIGrid>();
        grid.Reposition();
    }


    public void SetCurrentShop(Shop vs)
    {
        // Choosing the shop that is already shown does nothing, so its grids are not rebuilt.
        if (vs == currentShop)
            return;
        // Also stored in a static field of ReviewCompanyFrame, so that frame holds the same shop.
        ReviewCompanyFrame.currentShop = vs;
        currentShop = vs;
        RefreshCurrentShopDetails();        
        Logger.LogYellow("current shop is " + vs.Data.name);
    }


    void RefreshCurrentShopDetails()
    {

        int i;
        // Children are collected first and destroyed afterwards, because detaching them inside the
        // index loop would shift the later indices and skip items.
        List<GameObject> children = new List<GameObject>();
        for (i = 0; i < t_employeeGrid.childCount; i++)
        {
            Transform t = t_employeeGrid.GetChild(i);
            children.Add(t.gameObject);
        }
        foreach (GameObject go in children)
        {
            // Destroy only takes effect at the end of the frame. Detaching first removes the item
            // from the grid at once, so Reposition below lays out only the new items.
            go.transform.parent = null;
            GameObject.Destroy(go);
        }
        children.Clear();
        for (i = 0; i < t_menuGrid.childCount; i++)
        {
            Transform t = t_menuGrid.GetChild(i);
            children.Add(t.gameObject);
        }
        foreach (GameObject go in children)
        {
            go.transform.parent = null;
            GameObject.Destroy(go);
        }
        children.Clear();

        GameObject employeeItemResource = Resources.Load("UI/EmployeeItem") as GameObject;
   
        if (employeeItemResource == null )
        {
            Logger.LogError("cannot load prefab of employee item");
            return;
        }

        for (i = 0; i < currentShop.Staff.Count; i++)
        {
            Employee employee = currentShop.Staff[i];
            GameObject employeeItem = Instantiate(employeeItemResource) as GameObject;

            employeeItem.transform.parent = t_employeeGrid;
            employeeItem.transform.localScale = new Vector3(1, 1, 1);
            EmployeeItem eitem = employeeItem.GetComponent<EmployeeItem>();
            eitem.Initialize(employee, false, 0);
        }
        UIGrid grid = t_employeeGrid.GetComponent<UIGrid>();
        grid.Reposition();

        GameObject dishItemResource = Resources.Load("UI/DishItem") as GameObject;

        if (dishItemResource == null)
        {
            Logger.LogError("cannot load prefab of dish item");
            return;
        }

        for (i = 0; i < currentShop.Data.dishesOnMenu.Count; i++)
        {
            PBViewDish dish = currentShop.Data.dishesOnMenu[i];
            GameObject dishItem = Instantiate(dishItemResource) as GameObject;

            dishItem.transform.parent = t_menuGrid;
            dishItem.transform.localScale = new Vector3(1, 1, 1);
            DishOnMenuItem ditem = dishItem.GetComponent<DishOnMenuItem>();
            // Dishes already on the menu are set up with true. The pending dishes built below use
            // false.
            ditem.Initialize(dish, true, 0);
        }

        // Dishes added by an instruction are stored as flat pairs in _intValue: dish type, then
        // price. For {3, 20, 7, 15} the loop runs at i = 0 and 2, giving type 3 at price 20 and
        // type 7 at price 15, each named from its dish config.
        Instruction ist = currentShop.Modifier.GetInstruction(InstructionType.Ins_shop_AddDishOnMenu);
        if (ist != null && ist._intValue.Count > 0)
        {
            for (i = 0; i < ist._intValue.Count; i += 2)
            {
                PBViewDish dish = new PBViewDish();
                DishConfig dc = App.Game.GDHolder.GetDishConfig(ist._intValue[i]);
                dish.name = dc.name;
                dish.price = ist._intValue[i+1];
                dish.type = ist._intValue[i];
                GameObject dishItem = Instantiate(dishItemResource) as GameObject;
                dishItem.transform.parent = t_menuGrid;
                dishItem.transform.localScale = new Vector3(1, 1, 1);
                DishOnMenuItem ditem = dishItem.GetComponent<DishOnMenuItem>();
                ditem.Initialize(dish, false, 0);
            }
        }
       

        grid = t_menuGrid.GetComponent<UIGrid>();
        grid.Reposition();

        // Income, cost and profit are joined without formatting, unlike cash.
        this.lb_shopName.text = currentShop.Data.name;
        this.lb_income_per_day.text = "$" + currentShop.Income;
        this.lb_cost_per_day.text = "$" + currentShop.TotalCost;
        this.lb_profit_per_day.text = "$" + currentShop.Profit;
        this.lb_service_time.text = currentShop.GetServiceTimeString() + " " + currentShop.TotalServiceTime + " hours";
    }

    void RefreshCash()
    {
        this.lb_cash.text = "$" + company.Data.cash.ToString("f0");
    }

    public void AddStaff()
    {
        App.Game.GUIFrameMgr.Active(GUIFrameID.AddStaffToShopFrame);
        // The frame is activated first and then given the shop through its static field.
        AddStaffToShopFrame.currentShop = this.currentShop;
    }

    public void AddDish()
    {
        App.Game.GUIFrameMgr.Active(GUIFrameID.AddDishToMenuFrame);
        AddDishToMenuFrame.currentShop = currentShop;
    }

  
}
