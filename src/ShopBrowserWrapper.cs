/*
 * Shows the shop held in ShopBrowserFrame.Instance.SelectedShop across five tab pages: details,
 * dish prices, storage, daily operations and products. Awake builds the tabs and the shop list.
 * Start sets the tab toggles from ShopBrowserFrame.Instance.startPageIndex, shows that page and
 * fills the details. After that, changeType switches pages through RefreshPage. Each page rebuild
 * destroys and detaches its grid's old rows, instantiates prefab rows, repositions the grid and
 * moves its top edge to the top of the enclosing panel's view. The price and product pages share
 * the dishes list, and both refill it from the shop's current menu.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class ShopBrowserWrapper : MonoBehaviour
{
    public UIGrid shopGrid;
    public GameObject shopItemPrefab;

    public UILabel selectedShop_name;
    public UILabel selectedShop_address;
    public UILabel selectedShop_reputation;
    public UILabel selectedShop_manager;

    public UILabel selectedShop_lastDayIncome;
    public UILabel selectedShop_lastMonthIncome;
    public UILabel selectedShop_totalIncome;
    public UILabel selectedShop_lastDayDebt;
    public UILabel selectedShop_thisMonthDebt;
    public UILabel selectedShop_rent;

    public GameObject effectsGroup;
    public UILabel noneEffectLabel;
    public UIGrid effectsGrid;
    public GameObject effectItemPrefab;

    public GameObject[] starsGroup;
    public UILabel starPoints;
    public EmployeeInfoItem managerItem;
    public EmployeeInfoItem chefItem;
    public GameObject starsHelpGroup;

    // tag button
    public UIWidget[] tagPages;
    public UISprite[] chooseSprite;
    public UILabel[] chooseLabel;
    public List<UIToggle> choosetoggles = new List<UIToggle>();
    /// <summary>
    /// Index of the open tab, 0 to 4. RefreshPage uses it to choose which page to show and rebuild.
    /// </summary>
    int openType;
    /// <summary>
    /// Keeps changeType inactive while InitFrame assigns toggle values, because each assignment can
    /// fire the toggle callbacks before openType is set.
    /// </summary>
    bool initializingToggle = true; 

    private List<ShopBrowseItem> shopItems = new List<ShopBrowseItem>();
    /// <summary>
    /// Effect rows from the last RefreshShopDetail, kept so the next call can destroy them.
    /// </summary>
    private List<Transform> effectTranstList = new List<Transform>();

    //price page
    public UIGrid priceListGrid;
    public GameObject priceListPrefab;


    public QuickMsgItem showMenuMsg;

    /// <summary>
    /// Working copy of the menu. InitPriceList and InitProductList each clear and refill it before
    /// building rows.
    /// </summary>
    private List<PBViewDish> dishes = new List<PBViewDish>();
    public UILabel showMenuLabel;                   //  show current or all menu label
    public UILabel currentMenuContentLabel;

    /// <summary>
    /// True while the price page lists the current menu; SwitchMenu flips it.
    /// </summary>
    private bool bShowCurrentMenu = true;

    //product page
    public UIGrid productListGrid;
    public GameObject productListPrefab;

    // effect page
    public UILabel effectLabel;
    public GameObject cmdGroup;
    public GameObject cmdItemPrefab;
    public UIGrid cmdListGrid;

    // storage page
    public UILabel storageLvLabel;
    public UILabel storageGridLabel;
    public UILabel storageCapacityLabel;
    public UIGrid storageGrid;
    public GameObject storageListPrefab;
    private List<Transform> storageTranstList = new List<Transform>();
    /// <summary>
    /// Operation rows from the last ShowCmdList, destroyed on the next call.
    /// </summary>
    private List<Transform> cmdTranstList = new List<Transform>();


    void Awake()
    {
        // The `as` cast yields null if the user data system is of another type, and the shop loop
        // below would then throw.
        DataSysUser dsu = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

        // A blank placeholder prefab holds no tabs: the prefab's five (toggle and sprite "tab0".."tab4",
        // pages "page0".."page4", each toggle calling changeType) are made here.
        if (choosetoggles.Count == 0)
        {
            UIUtil.MakeTabs(transform, 5, choosetoggles, out chooseSprite, out tagPages, changeType);
        }

        if (dsu.viewUser.myCompany.allShops.Count > 1){       // list the shops only if the user has more than one
            for (int i = 0; i < dsu.viewUser.myCompany.allShops.Count; i ++)
            {
                PBViewShop vs = dsu.viewUser.myCompany.allShops[i];
                // The shop's position in allShops is passed to the list entry with its name.
                AddShopItem(vs, i);
            }
        }
    }

    void Start()
    {
        // InitFrame shows the start page before the details are filled.
        InitFrame();

        // Fills the details page even when another tab opens first. With startPageIndex 0,
        // RefreshPage has already filled it, so it is filled twice.
        RefreshShopDetail();
    }

    void InitFrame()
    {
       
        // Exactly one toggle is set true when startPageIndex is 0 to 4. For any other value all
        // toggles are off and RefreshPage matches no case.
        choosetoggles[0].value = ShopBrowserFrame.Instance.startPageIndex == 0 ? true : false ;
        choosetoggles[1].value = ShopBrowserFrame.Instance.startPageIndex == 1 ? true : false;
        choosetoggles[2].value = ShopBrowserFrame.Instance.startPageIndex == 2 ? true : false;
        choosetoggles[3].value = ShopBrowserFrame.Instance.startPageIndex == 3 ? true : false;
        choosetoggles[4].value = ShopBrowserFrame.Instance.startPageIndex == 4 ? true : false;
        // Cleared only after all five values are set, so any callbacks fired during setup do
        // nothing.
        initializingToggle = false;
        openType = ShopBrowserFrame.Instance.startPageIndex;
        for (int i = 0; i < chooseSprite.Length; i++)
        {
            chooseSprite[i].spriteName = i == openType ? "ui_tab_current" : "ui_tab_common";
        }
        RefreshPage();
    }


    /// <summary>
    /// Callback of every tab toggle. UIToggle.current is the toggle that fired. When a tab
    /// switches, the old toggle reports off and only its sprite is reset, while the new one reports
    /// on and becomes openType. The firing toggle must be in choosetoggles, or IndexOf returns -1
    /// and the sprite lookup throws.
    /// </summary>
    public  void changeType()
    {

        if (!initializingToggle) { 
            if (UIToggle.current.value)
            {
                int idx = choosetoggles.IndexOf(UIToggle.current);
                openType = idx;
                chooseSprite[idx].spriteName = "ui_tab_current";
                RefreshPage();
            }
            else
            {
                int idx = choosetoggles.IndexOf(UIToggle.current);
                chooseSprite[idx].spriteName = "ui_tab_common";
            }
        }
    }

    void RefreshPage()
    {
        // Each case activates only its own page and rebuilds it: 0 details, 1 prices, 2 storage, 3
        // operations, 4 products.
        switch (openType)
        {
            case 0:
                tagPages[0].gameObject.SetActive(true);
                tagPages[1].gameObject.SetActive(false);
                tagPages[2].gameObject.SetActive(false);
                tagPages[3].gameObject.SetActive(false);
                tagPages[4].gameObject.SetActive(false);
                
                RefreshShopDetail();
                break;
            case 1:

                tagPages[0].gameObject.SetActive(false);
                tagPages[1].gameObject.SetActive(true);
                tagPages[2].gameObject.SetActive(false);
                tagPages[3].gameObject.SetActive(false);
                tagPages[4].gameObject.SetActive(false);
                InitPriceList();


                // newbie
                if (App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1)
                {
                    App.Game.NewbieGuideMgr.NextStep();
                }

                break;
            case 2:
                tagPages[0].gameObject.SetActive(false);
                tagPages[1].gameObject.SetActive(false);
                tagPages[2].gameObject.SetActive(true);
                tagPages[3].gameObject.SetActive(false);
                tagPages[4].gameObject.SetActive(false);

                InitStorage();
                break;
            case 3:
                tagPages[0].gameObject.SetActive(false);
                tagPages[1].gameObject.SetActive(false);
                tagPages[2].gameObject.SetActive(false);
                tagPages[3].gameObject.SetActive(true);
                tagPages[4].gameObject.SetActive(false);

                // newbie
                if (App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1 && App.Game.World.Day == 4)
                {
                    App.Game.NewbieGuideMgr.NextStep();
                }
                ShowCmdList();
                break;
            case 4:
                tagPages[0].gameObject.SetActive(false);
                tagPages[1].gameObject.SetActive(false);
                tagPages[2].gameObject.SetActive(false);
                tagPages[3].gameObject.SetActive(false);
                tagPages[4].gameObject.SetActive(true);
                InitProductList();
                break;
        }
    }
    /// <summary>
    /// Parents the new entry under shopGrid without repositioning the grid.
    /// </summary>
    void AddShopItem(PBViewShop vs, int idx)
    {
        GameObject go = GameObject.Instantiate(shopItemPrefab) as GameObject;
        ShopBrowseItem sbItem = go.GetComponent<ShopBrowseItem>();
        sbItem.Init(vs.name, idx);
        
        // add it to shop grid
        go.transform.parent = shopGrid.transform;
        shopItems.Add(sbItem);     
    }

    /// <summary>
    /// The details come from SelectedShop, not from shopIdx. shopIdx only reaches each list entry's
    /// Refresh.
    /// </summary>
    void OnShopSelected(int shopIdx)
    {
        RefreshShopDetail();

        for (int i = 0; i < shopGrid.transform.childCount; i++)
        {
            // Every child of shopGrid must carry a ShopBrowseItem; otherwise item is null and
            // Refresh throws.
            ShopBrowseItem item = shopGrid.transform.GetChild(i).GetComponent<ShopBrowseItem>();
            item.Refresh(shopIdx);
        }
    }

    /// <summary>
    /// Rewrites every detail label from SelectedShop, rebuilds the effect rows, shows one star
    /// group and fills the manager slot.
    /// </summary>
    void RefreshShopDetail()
    {
        // shop name
        selectedShop_name.text = ShopBrowserFrame.Instance.SelectedShop.name;
        // shop address
        selectedShop_address.text = "街区" + ShopBrowserFrame.Instance.SelectedShop.blockID;
        // shop reputation
        selectedShop_reputation.text = "" + ShopBrowserFrame.Instance.SelectedShop.reputation;

        starPoints.text = "" + ShopBrowserFrame.Instance.SelectedShop.pointsCurMonth;

        // shop income & spend
        selectedShop_lastDayIncome.text = "昨日收入：" + ShopBrowserFrame.Instance.SelectedShop.lastDayIncome;
        selectedShop_lastMonthIncome.text = "本月收入：" + ShopBrowserFrame.Instance.SelectedShop.thisMonthIncome;
        selectedShop_totalIncome.text = "总收入：" + ShopBrowserFrame.Instance.SelectedShop.totalIncome;
       

        selectedShop_lastDayDebt.text = "昨日负债：" + ShopBrowserFrame.Instance.SelectedShop.lastDayDebt;
        selectedShop_thisMonthDebt.text = "本月负债：" + ShopBrowserFrame.Instance.SelectedShop.thisMonthDebt;
        if (ShopBrowserFrame.Instance.SelectedShop.bSelfOwned)
        {
            selectedShop_rent.text = "店租: 无， 自有房屋";
        }
        else
        {
            selectedShop_rent.text = "店租：" + ShopBrowserFrame.Instance.SelectedShop.rent;
        }
        // effects
        effectsGrid.transform.DetachChildren();
        foreach (Transform effectTranst in effectTranstList)
        {
            Destroy(effectTranst.gameObject);
        }
        effectTranstList.Clear();

        foreach (PBShopEffect effect in ShopBrowserFrame.Instance.SelectedShop.effects)
        {
            OperationConfig cfg = App.Game.GDHolder.GetShopOperationConfig(effect.effectId);
            string effectStr = cfg.name;
            string affectMsg = "客流";
            // For effect type 1, param1 is a fraction shown as a truncated percent: 0.25 gives 25
            // and -0.1 gives -10. The sign stays in the number after the lowered wording. Other
            // types leave only the prefix.
            if (cfg.effectType == 1)
            {
                int percent = (int)(effect.param1 * 100);
                if (effect.param1 > 0)
                {
                    affectMsg += "提升" + percent + "%";
                }
                else
                {
                    affectMsg += "降低" + percent + "%";
                }
            }
            else if (cfg.effectType == 2)
            {
                // For effect type 2, param1 is truncated to whole persons: 3.7 gives 3.
                int v = (int)(effect.param1);
                if (effect.param1 > 0)
                {
                    affectMsg += "提升" + v + "人";
                }
                else
                {
                    affectMsg += "降低" + v + "人";
                }
            }

            // The row text is the operation name, then the days left, then the effect text.
            effectStr = effectStr + " 剩余 " + effect.daysLeft + "天 " + affectMsg;

            GameObject effectItem = GameObject.Instantiate(effectItemPrefab) as GameObject;
            ShopEffectDetailItem seItem = effectItem.GetComponent<ShopEffectDetailItem>();
            
            seItem.cmdName.text = effectStr;
            effectItem.transform.parent = effectsGrid.transform;
            // Setting parent keeps the world transform, so scale and position are reset to sit in
            // grid space.
            effectItem.transform.localScale = new Vector3(1, 1, 1);
            effectItem.transform.localPosition = Vector3.zero;
            effectTranstList.Add(effectItem.transform);
        }

        // The no-effect label is shown only when no rows were built.
        noneEffectLabel.enabled = effectTranstList.Count == 0 ? true : false;

        Vector2 viewSize = NGUITools.FindInParents<UIPanel>(effectsGrid.gameObject).GetViewSize();
        // Only a vertical, top-pivot grid is moved. Its local y becomes half the view height minus
        // half a cell: a 400 view and 40 cell give 180. The grid is not repositioned here.
        if (effectsGrid.arrangement == UIGrid.Arrangement.Vertical && effectsGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 temp1 = effectsGrid.transform.localPosition;
            float newY = viewSize.y * 0.5f - effectsGrid.cellHeight * 0.5f;
            effectsGrid.transform.localPosition = new Vector3(temp1.x, newY, temp1.z);
        }

        // All star groups are hidden, then the one at index stars is shown. With stars 0 the first
        // group shows; a value at or past the array length shows none. A negative value would
        // throw.
        for (int i = 0; i < starsGroup.Length; i ++)
        {
            starsGroup[i].SetActive(false);
        }
        if (ShopBrowserFrame.Instance.SelectedShop.stars < starsGroup.Length )
            starsGroup[ShopBrowserFrame.Instance.SelectedShop.stars].SetActive(true); 
        // manager
        if (ShopBrowserFrame.Instance.SelectedShop.manager != null)
        {
            Sandbox.Character f = App.Game.World.GetCharacterByID(ShopBrowserFrame.Instance.SelectedShop.manager.characterId);
            managerItem.charInfo = f;
            managerItem.name.text = f.GetFullName();
            managerItem.roleImg.enabled = true;
            managerItem.roleImg.SetBodyParts(f.bodyParam, f.gender, "");
        }
        else
        {
            managerItem.charInfo = null;
            managerItem.name.text = "无";
            managerItem.roleImg.enabled = false;
        }
    }

    /// <summary>
    /// The help group is flipped first, so the manager slot and effect grid read its new state and
    /// always take the opposite visibility.
    /// </summary>
    void ShowStarsHelp()
    {
        starsHelpGroup.SetActive(!starsHelpGroup.activeSelf);
        managerItem.gameObject.SetActive(!starsHelpGroup.activeSelf);
        effectsGrid.gameObject.SetActive(!starsHelpGroup.activeSelf);
    }

    

    /// <summary>
    /// After the flip, the button text offers the other mode. While the current menu shows, it
    /// offers the full list.
    /// </summary>
    void SwitchMenu()
    {
        bShowCurrentMenu = !bShowCurrentMenu;
        if (bShowCurrentMenu)
        {
            showMenuLabel.text = "显示所有可能菜品";
            currentMenuContentLabel.text = "当前菜单：";
            InitPriceList();
        }
        else
        {
            InitAllPossibleList();
            currentMenuContentLabel.text = "所有可能菜品：";
            showMenuLabel.text = "显示当前提供菜品";
        }
    }

    /// <summary>
    /// Rebuilds the price page from the shop's current menu and inserts a category header before
    /// each dish whose category differs from the previous dish's.
    /// </summary>
    void InitPriceList()
    {
        PBViewShop shopData = ShopBrowserFrame.Instance.SelectedShop;
        dishes.Clear();
        dishes.AddRange(shopData.dishesOnMenu);

        int i;
        // Looping by index works because Destroy is deferred, so childCount stays the same during
        // the loop.
        for (i = 0; i < priceListGrid.transform.childCount; i++)
        {
            Destroy(priceListGrid.transform.GetChild(i).gameObject);
        }

        priceListGrid.transform.DetachChildren();

        // Repositioning and resetting the scroll view while empty clears the old layout before
        // rows are added.
        priceListGrid.Reposition();

        UIScrollView sv = priceListGrid.transform.parent.GetComponent<UIScrollView>();
        sv.ResetPosition();
        
        // Starts at 0, so the first dish gets a header unless its category is 0. Headers follow
        // menu order: categories 1,1,2,1 produce headers 1, 2, 1.
        int curCategory = 0;
        for (i = 0; i < dishes.Count; i ++)
        {
            PBViewDish vd = dishes[i];
            DishConfig dc = App.Game.GDHolder.GetDishConfig(vd.type);
            if ( curCategory != dc.category)
            {
                curCategory = dc.category;
                AddPriceCategoryItem(curCategory);
            }
            AddPriceItem(vd);
            // Listing a dish on this page clears its new flag.
            vd.bNew = false;
        }
        priceListGrid.Reposition();

        Vector2 viewSize = NGUITools.FindInParents<UIPanel>(priceListGrid.gameObject).GetViewSize();
        if (priceListGrid.arrangement == UIGrid.Arrangement.Vertical && priceListGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 temp1 = priceListGrid.transform.localPosition;
            // Here the top offset is a fixed 30 rather than half a cell.
            float newY = viewSize.y * 0.5f - 30;
            priceListGrid.transform.localPosition = new Vector3(temp1.x, newY, temp1.z);
        }

        // The scroll view is reset again after the grid has moved.
        sv.ResetPosition();
    }

    void AddPriceItem(PBViewDish vd)
    {
        GameObject go = GameObject.Instantiate(priceListPrefab) as GameObject;
        go.GetComponent<PriceItem>().Init(vd);
        // add it to details grid
        go.transform.parent = priceListGrid.transform;
        go.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Categories 1 to 8 map to fixed header texts; any other value gives an empty header row.
    /// </summary>
    void AddPriceCategoryItem(int category)
    {
        GameObject go = GameObject.Instantiate(priceListPrefab) as GameObject;
        PriceItem pi = go.GetComponent<PriceItem>();
        string name = "";
        switch(category)
        {
            case 1:
                name = "---茶---";
                break;
            case 2:
                name = "---水果茶---";
                break;
            case 3:
                name = "---果汁---";
                break;
            case 4:
                name = "---奶盖茶---";
                break;
            case 5:
                name = "---冰沙---";
                break;
            case 6:
                name = "---奶昔---";
                break;
            case 7:
                name = "---奶茶---";
                break;
            case 8:
                name = "---特供---";
                break;
        }
        pi.Init(name);

        // add it to details grid
        go.transform.parent = priceListGrid.transform;
        go.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Same rebuild as InitPriceList, but listing every dish configured for the shop's type. It
    /// leaves no dish flags changed.
    /// </summary>
    void InitAllPossibleList()
    {
        Logger.LogYellow("显示全部可用菜品");
        List<DishConfig> dishList = App.Game.GDHolder.GetDishesByShop(ShopBrowserFrame.Instance.SelectedShop.type);

        int i;
        for (i = 0; i < priceListGrid.transform.childCount; i++)
        {
            Destroy(priceListGrid.transform.GetChild(i).gameObject);
        }

        priceListGrid.transform.DetachChildren();

        priceListGrid.Reposition();

        UIScrollView sv = priceListGrid.transform.parent.GetComponent<UIScrollView>();
        sv.ResetPosition();

        int curCategory = 0;
        for (i = 0; i < dishList.Count; i++)
        {
            DishConfig dc = dishList[i];

            if (curCategory != dc.category)
            {
                curCategory = dc.category;
                AddPriceCategoryItem(curCategory);
            }

            AddPossibleDishItem(dc);
        }
        priceListGrid.Reposition();

        Vector2 viewSize = NGUITools.FindInParents<UIPanel>(priceListGrid.gameObject).GetViewSize();
        if (priceListGrid.arrangement == UIGrid.Arrangement.Vertical && priceListGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 temp1 = priceListGrid.transform.localPosition;
            float newY = viewSize.y * 0.5f - 30;
            priceListGrid.transform.localPosition = new Vector3(temp1.x, newY, temp1.z);
        }

        sv.ResetPosition();
    }

    void AddPossibleDishItem(DishConfig dc)
    {
        GameObject go = GameObject.Instantiate(priceListPrefab) as GameObject;
        go.GetComponent<PriceItem>().Init(dc);
        // add it to details grid
        go.transform.parent = priceListGrid.transform;
        go.transform.localScale = new Vector3(1, 1, 1);
    }
    /// <summary>
    /// Clears the old operation rows. If an operation was already done today, it shows only a
    /// notice. Otherwise it lists every operation whose category is yaohe, in the dictionary's
    /// value order.
    /// </summary>
    void ShowCmdList()
    {
        cmdListGrid.transform.DetachChildren();

        foreach (Transform cmdTranst in cmdTranstList)
        {
            Destroy(cmdTranst.gameObject);
        }

        cmdTranstList.Clear();

        if (ShopBrowserFrame.Instance.IsShopOperationDone())
        {
            effectLabel.text = GameConfig.commonTextColorCode + "今天已经执行过了，明天再说吧" + "[-]";
            // The early return leaves cmdGroup in whatever state it had and adds no rows.
            return;
        }
        else
        {
            effectLabel.text = GameConfig.commonTextColorCode + "不同的经营手段，有不同的效果。当然也是有代价的，慎重考虑哦（每天只能执行一个）" + "[-]";
        }   

        cmdGroup.SetActive(true);
        foreach (OperationConfig cmdEntry in App.Game.GDHolder.GetAllShopOperationConfDic().Values)
        {

            if(cmdEntry.category == OperationCategory.yaohe)
            { 
                AddCmdItem(cmdEntry);              
            }
        }
        Vector2 viewSize = NGUITools.FindInParents<UIPanel>(cmdListGrid.gameObject).GetViewSize();
        if (cmdListGrid.arrangement == UIGrid.Arrangement.Vertical && cmdListGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 temp1 = cmdListGrid.transform.localPosition;
            float newY = viewSize.y * 0.5f - cmdListGrid.cellHeight * 0.5f;
            cmdListGrid.transform.localPosition = new Vector3(temp1.x, newY, temp1.z);
        }
        // Repositions after the grid is moved so the rows lay out from its new top.
        cmdListGrid.Reposition();

    }

    void AddCmdItem(OperationConfig cmd)
    {
        DataSysUser dsu = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        GameObject go = GameObject.Instantiate(cmdItemPrefab) as GameObject;
        InteractCmdItem item = go.GetComponent<InteractCmdItem>();

        item.cmdName.text = cmd.name;
        // The row keeps the operation id so it can tell which operation it stands for.
        item.cmdID = cmd.id;
        go.transform.parent = cmdListGrid.transform;
        go.transform.localScale = new Vector3(1, 1, 1);
        cmdTranstList.Add(go.transform);
    }

    /// <summary>
    /// Reports the operation just performed and hides the operation list. SelectedShop.effects must
    /// hold at least one entry, or lastIndex is -1 and the lookup throws.
    /// </summary>
    void ShowAdvEffect(int type)
    {
        string effectStr = ShopBrowserFrame.Instance.selectedOperationCfg.name;

        int lastIndex = ShopBrowserFrame.Instance.SelectedShop.effects.Count - 1;
        PBShopEffect effect = ShopBrowserFrame.Instance.SelectedShop.effects[lastIndex];
        // effectValue is shown times 100 as a float, so 0.2 prints as 20.
        float changeEffect = ShopBrowserFrame.Instance.selectedOperationCfg.effectValue * 100;
        
        effectLabel.text = GameConfig.commonTextColorCode + GameConfig.highLightColorCode + effectStr +  "[-] 已经执行， 今天的营业客流预计会提高 " +GameConfig.highLightColorCode + changeEffect  + "%[-]" + "[-]";
        cmdGroup.SetActive(false);
    }

    //  product page
    void InitProductList()
    {
        PBViewShop shopData = ShopBrowserFrame.Instance.SelectedShop;

        dishes.Clear();
        dishes.AddRange(shopData.dishesOnMenu);

        for (int i = 0; i < productListGrid.transform.childCount; i++)
        {
            Destroy(productListGrid.transform.GetChild(i).gameObject);
        }
        productListGrid.transform.DetachChildren();
        productListGrid.Reposition();

        int curCategory = 0;
        for (int i = 0; i < dishes.Count; i++)
        {
            PBViewDish vd = dishes[i];
            DishConfig dc = App.Game.GDHolder.GetDishConfig(vd.type);
            if (curCategory != dc.category)
            {
                curCategory = dc.category;
                AddProductCategoryItem(curCategory);
            }
            AddProductItem(vd);
        }
        productListGrid.Reposition();


        Vector2 viewSize = NGUITools.FindInParents<UIPanel>(productListGrid.gameObject).GetViewSize();
        if (productListGrid.arrangement == UIGrid.Arrangement.Vertical && productListGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 temp1 = productListGrid.transform.localPosition;
            float newY = viewSize.y * 0.5f - 30;
            productListGrid.transform.localPosition = new Vector3(temp1.x, newY, temp1.z);
        }
    }

    void AddProductItem(PBViewDish vd)
    {
        GameObject go = GameObject.Instantiate(productListPrefab) as GameObject;
        go.GetComponent<ShopCreateFoodItem>().Init(vd);
        // add it to details grid
        go.transform.parent = productListGrid.transform;
        go.transform.localScale = new Vector3(1, 1, 1);
        // Only dish rows get the collider center offset; header rows keep the prefab's.
        go.GetComponent<BoxCollider>().center = new Vector3(50, 0, 0);
    }

    /// <summary>
    /// Uses the same 1 to 8 mapping as AddPriceCategoryItem; any other value gives an empty header.
    /// </summary>
    void AddProductCategoryItem(int category)
    {
        GameObject go = GameObject.Instantiate(productListPrefab) as GameObject;
        ShopCreateFoodItem sci = go.GetComponent<ShopCreateFoodItem>();
        string name = "";
        switch (category)
        {
            case 1:
                name = "---茶---";
                break;
            case 2:
                name = "---水果茶---";
                break;
            case 3:
                name = "---果汁---";
                break;
            case 4:
                name = "---奶盖茶---";
                break;
            case 5:
                name = "---冰沙---";
                break;
            case 6:
                name = "---奶昔---";
                break;
            case 7:
                name = "---奶茶---";
                break;
            case 8:
                name = "---特供---";
                break;
        }
        sci.Init(name);

        // add it to details grid
        go.transform.parent = productListGrid.transform;
        go.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Rebuilds the storage page. The level config for the shop's storage level fills the shelf
    /// labels, and one row is built per stored meat, vegetable or seasoning ingredient.
    /// </summary>
    void InitStorage()
    {
        for (int i = 0; i < storageGrid.transform.childCount; i++)
        {
            Destroy(storageGrid.transform.GetChild(i).gameObject);
        }
        storageGrid.transform.DetachChildren();
        storageGrid.Reposition();

        storageLvLabel.text = "仓库等级: " + ShopBrowserFrame.Instance.SelectedShop.storageLv;

        // storage grid count
        ObjectLevelConfig cfg = App.Game.GDHolder.GetObjectLevelConfig(GameConfig.storageObjectId, ShopBrowserFrame.Instance.SelectedShop.storageLv);
        // When no config exists for this level, the shelf labels keep their previous text.
        if (cfg != null)
        {
            storageGridLabel.text = "货架数量: " + cfg.objectCount;
            // The config's basePrice field is what is shown as the capacity of each shelf.
            storageCapacityLabel.text = "每个货架容量: " + cfg.basePrice;
        }

        foreach ( PBViewShopIngedient e in ShopBrowserFrame.Instance.SelectedShop.ingredients)
        {
            IngredientConfig ir = App.Game.GDHolder.GetIngredientConfig(e.type);
            if (ir.kind == IngredientKind.meat || ir.kind == IngredientKind.vegetbale || ir.kind == IngredientKind.seasoning)
            {
                GameObject go = GameObject.Instantiate(storageListPrefab) as GameObject;
                go.transform.parent = storageGrid.transform;
                go.transform.localScale = new Vector3(1, 1, 1);
                go.transform.localPosition = Vector3.zero;
                // Each row gets the ingredient type, its count and the shop's storage capacity.
                go.GetComponent<StorageItem>().Initialized(e.type, e.count, ShopBrowserFrame.Instance.SelectedShop.storageCapacity);
            }
        }

        storageGrid.Reposition();
        UIPanel panel = NGUITools.FindInParents<UIPanel>(storageGrid.gameObject);
        Vector2 viewSize = panel.GetViewSize();
        Vector4 baseClip = panel.baseClipRegion;
       
        // For a horizontal, top-pivot grid, the clip region's y offset is added: a 300 view, 100
        // cell and clip y 20 give 150 - 50 + 20 = 120.
        if (storageGrid.arrangement == UIGrid.Arrangement.Horizontal && storageGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 temp1 = storageGrid.transform.localPosition;
            float newY = viewSize.y * 0.5f - storageGrid.cellHeight * 0.5f + baseClip.y;
            storageGrid.transform.localPosition = new Vector3(temp1.x, newY, temp1.z);
        }
    }

    private void PendingDoNextNBStep()
    {
        // Invoke looks up the method by name, so DoNextNBStep must keep that name. The guide step
        // runs one second later.
        Invoke("DoNextNBStep", 1.0f);
    }

    private void DoNextNBStep()
    {
        App.Game.NewbieGuideMgr.NextStep();
    }
}
