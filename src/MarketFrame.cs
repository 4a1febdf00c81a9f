/*
 * Runs a shop screen where the player picks goods into a cart and pays for them. MarketFrame holds
 * the shared state: the goods on sale, the cart (purchaseItems), the cart entry being edited and
 * the bargain flags. MarketFrameWrapper draws the goods grid, the cart grid and the labels, and
 * reads that state through the static MarketFrame.Instance. Button messages arrive at MarketFrame
 * handlers, which mostly forward to wrapper methods by name through CallWapperFunction. A purchase
 * checks the player's money and may detour through a bargain frame, whose result the wrapper polls
 * every frame. It ends in DoBuy, which hands over the items, takes the money and empties the cart.
 */
using UnityEngine;
using System.Collections.Generic;
using static Market;
using Sandbox;

public class MarketFrame : GUIFrame
{
    /// <summary>
    /// Cart total captured when Buy is pressed. The bargain callbacks run later and price their
    /// discount from this stored value, not from the cart.
    /// </summary>
    private int totalPrice;
    /// <summary>
    /// Goods on offer, rebuilt on each Active. The wrapper's goods grid creates one row per entry
    /// in this order and later matches rows to entries by position.
    /// </summary>
    private List<goodsItem> goods2Sell;
    /// <summary>
    /// Set only by the first frame constructed. The wrapper and the bargain polling reach every
    /// piece of market state through it.
    /// </summary>
    public static MarketFrame Instance;
    public CityBuilding shopBuilding;
    /// <summary>
    /// Cart contents. Each entry's price times count adds to the total, and DoBuy clears the list
    /// after paying.
    /// </summary>
    public List<goodsItem> purchaseItems; //不同物品的列表
    /// <summary>
    /// The wrapper's add, minus and remove methods all act on this entry, so it must point at a
    /// cart entry before those messages are sent.
    /// </summary>
    public goodsItem itemInCartToModify;
    public shopGoods curNonIngredientShop;
    public PBViewShop curShop;
    /// <summary>
    /// True from OnBarginConfirm until DoBuyAfterBargain. While it is true, the wrapper's Update
    /// checks BargainFrame's result every frame.
    /// </summary>
    public bool bWaitingForBargainResult = false;
    /// <summary>
    /// Discount steps won, 0 to 3 in the dialog texts. Each step takes 5% off, so a result of 3
    /// pays 85% of the total.
    /// </summary>
    public int bargainResult = 0;

    public List<Market.goodsItem> Goods2Sell { get { return goods2Sell; } }
    /// <summary>
    /// Reads through Instance rather than this, so shopBuilding must be set on the first frame
    /// before anything asks.
    /// </summary>
    public bool IsIngredientShop { get { return MarketFrame.Instance.shopBuilding.shopType == ShopType.IngredientShop; } }

    public MarketFrame(int id)
        : base(id)
    {
        // Later frames leave Instance unchanged; only the first one becomes the shared instance.
        if (Instance == null)
            Instance = this;

        purchaseItems = new List<goodsItem>();
        needBlurScene = false;
        haveShowAnimation = false;
        bFadeBeforeActive = true;
        needResBarType = ENeedResBarType.eNeed;
    }

    /// <summary>
    /// Inside the build state the shop comes from that state; otherwise it is looked up by the
    /// block shown in the city block detail; a block without a shop of the player's gives the
    /// company's current shop.
    /// </summary>
    void FindShop ()
    {
        BuildState state = App.Game.GameStateMgr.ActiveState as BuildState;
        // Reset first so that, outside the build state and with no block shown, curShop ends as
        // null.
        curShop = null;
        if (state != null) {
            curShop = state.currentShop;
        } else if (CityBlockFrame.blockToShowDetail != null) {
            PBViewCompany company = (App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser).viewUser.myCompany;
            curShop = company.allShops[company.currentShopIdx];
            foreach (PBViewShop shop in company.allShops)
            {
                if (shop.blockID == CityBlockFrame.blockToShowDetail.blockID) {
                    curShop = shop;
                    break;
                }
            }
        }
    }

    public override void Active()
    {
        base.Active();
        // FindShop runs first so curShop is ready for the address label and for DoBuy.
        FindShop();

        int curSeason = App.Game.World.GetCurrentSeason();
        App.Game.Market.RefreshIngredientGoods(curSeason);

        //通知新手引导管理器
        if (App.Game.NewbieGuideMgr.IsDoingGuide)
        {
            App.Game.NewbieGuideMgr.NextStep();
        }

        // Clears a leftover wait flag so that Update cannot resume an earlier bargain.
        bWaitingForBargainResult = false;
        curNonIngredientShop = App.Game.Market.GetShop(this.shopBuilding);
        goods2Sell = new List<goodsItem>();
        // Ingredient shops copy the market's ingredient list into the fresh list. Other shops
        // replace it with whatever RefreshShop returns.
        if (IsIngredientShop)
            goods2Sell.AddRange(App.Game.Market.IngredientGoodsItems);
        else
            goods2Sell = App.Game.Market.RefreshShop(MarketFrame.Instance.shopBuilding);
    }
    
    public override void OnActivated()
    {
        base.OnActivated();
        // The NPC greeting is skipped while the newbie guide is running.
        if (!App.Game.NewbieGuideMgr.IsDoingGuide)
            UIUtil.ShowNPCDialog(8001, shopBuilding.owner, OnNPCDialogConfirm1);
    }

    void OnNPCDialogConfirm1()
    { }

    //click close button
    private void HandleCloseMarketMsg(GUIMsg msg)
    {
        // Each handler returns early when the frame is inactive, so these message names do nothing
        // while the market is closed.
        if (!IsActive)
            return;

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.MarketFrame);
        //通知新手引导管理器
        if (App.Game.NewbieGuideMgr.IsDoingGuide)
        {
            App.Game.NewbieGuideMgr.NextStep();
        }
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);

        // Messages are keyed by the StringToHash of their names. Each registration must be matched
        // by the same name in UnRegisterHandlers.
        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseMarketMsg"), HandleCloseMarketMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("MarketBuyItemMsg"), HandleMarketBuyItemMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("MarketClickItemMsg"), HandleMarketClickItemMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("MarketAddToCartMsg"), HandleMarketAddToCartMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("MarketShowCartMsg"), HandleMarketShowCartMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("MarketRemoveCartItemMsg"), HandleMarketRemoveCartItemMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("MarketAddCartItemCountMsg"), HandleMarketAddCartItemCountMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("MarketMinusCartItemCountMsg"), HandleMarketMinusCartItemCountMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("MarketChangeAddressMsg"), HandleMarketChangeAddressMsg);
    }
    
    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);

        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseMarketMsg"), HandleCloseMarketMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("MarketBuyItemMsg"), HandleMarketBuyItemMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("MarketClickItemMsg"), HandleMarketClickItemMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("MarketAddToCartMsg"), HandleMarketAddToCartMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("MarketShowCartMsg"), HandleMarketShowCartMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("MarketRemoveCartItemMsg"), HandleMarketRemoveCartItemMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("MarketAddCartItemCountMsg"), HandleMarketAddCartItemCountMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("MarketMinusCartItemCountMsg"), HandleMarketMinusCartItemCountMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("MarketChangeAddressMsg"), HandleMarketChangeAddressMsg);
    }

    void HandleMarketChangeAddressMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        DataSysUser userSys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // The shop list only opens when the company has more than one shop; otherwise a toast is
        // shown.
        if (userSys.viewUser.myCompany.allShops.Count > 1)
        {
            CallWapperFunction("ShowShopList", null);
        }
        else
        {
            UIUtil.ShowToast("您只有这一家店铺哦");
        }
    }

    void HandleMarketRemoveCartItemMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        CallWapperFunction("RemoveCartItem", null);
    }

    void HandleMarketAddCartItemCountMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        CallWapperFunction("AddCartItemCount", null);
    }

    void HandleMarketMinusCartItemCountMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        CallWapperFunction("MinusCartItem", null);
    }

    //从详情列表加入进货单
    private void HandleMarketAddToCartMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // Passing true empties the shown cart rows if the cart view is open.
        CallWapperFunction("RefreshUI", true);
    }

    //打开进货单
    private void HandleMarketShowCartMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        CallWapperFunction("ShowCart", null);
    }

    private void HandleMarketBuyItemMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // An empty cart shows a toast and stops before any money check.
        if (this.purchaseItems.Count == 0)
        {
            UIUtil.ShowToast("您还没有挑选想买的物品");
            return;
        }

        // Sums price times count. For example, 2 items at 30 plus 4 at 5 give 80.
        int totalIncome = 0;
        foreach (goodsItem item in purchaseItems)
            totalIncome += item.price*item.count;

        var userSys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // When CheckEnoughMoney reports false, the purchase simply stops here.
        bool enough = userSys.CheckEnoughMoney(totalIncome);
        if (!enough)
            return;

        totalPrice = totalIncome;
        // Bargaining is offered only when the user flag is set and the total is at least 10. A
        // total of 8 is bought at once at full price.
        if (userSys.viewUser.bBargain && totalPrice >= 10)
        {
            UIUtil.ShowNPCDialog(8002, this.shopBuilding.owner, OnBarginConfirm, totalIncome);
        }
        else
            DoBuy(totalIncome);
    }

    
    void OnBarginConfirm()
    {
        // The flag is raised and the result is reset to -1 before BargainFrame opens, so Update
        // does not act on a stale result.
        this.bWaitingForBargainResult = true;

        BargainFrame.instance.goalId = 32016;
        BargainFrame.instance.roleId = shopBuilding.owner;
        BargainFrame.instance.result = -1;
        App.Game.GUIFrameMgr.Active(GUIFrameID.BargainFrame);
    }

    void OnBarginCancel()
    {
        DoBuy(totalPrice);
    }

    public void DoBuyAfterBargain()
    {
        // The result is copied, the frame closed and the flag cleared first, so Update will not
        // call this method again on the next frame.
        this.bargainResult = BargainFrame.instance.result;
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.BargainFrame);
        this.bWaitingForBargainResult = false;

        float ChangeRation = 0.05f;

        Sandbox.Character npc = App.Game.World.GetCharacterByID(shopBuilding.owner);
        Sandbox.Character user = (App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser).viewUser.myCharacter;
        Relation relation = App.Game.World.GetRelationOf2Char(npc, user);

        int charm = 0;
        if (relation != null)
            charm = user.GetRelationLevel(relation.relationship);
        int num = Mathf.Max(0, charm - 5);

        int dispo = 2 - npc.GetDispositionLevel();

        // The price is floored after scaling. Result 2 gives factor 0.9, and 250 becomes 225.
        // Result 1 on 99 gives 94.05, which floors to 94.
        float priceFactor = 1f - this.bargainResult * ChangeRation;
        int discountedPrice = Mathf.FloorToInt(this.totalPrice * priceFactor);

        string title = "";
        // Any result outside 0 to 3 leaves the title empty.
        if (this.bargainResult == 0)
            title = "没法给你折扣哦！实际付款 " + GameConfig.highLightColorCode + discountedPrice + "[-].";
        else if (this.bargainResult == 1)
            title = "好啦， " + GameConfig.highLightColorCode + discountedPrice + "[-] 卖给你.";
        else if (this.bargainResult == 2)
            title = "厉害，收你 " + GameConfig.highLightColorCode + discountedPrice + "[-] 元算了.";
        else if (this.bargainResult == 3)
            title = "服了你啦，" + GameConfig.highLightColorCode + discountedPrice + "[-] 拿走吧.";

        // Ingredient shops add a delivery note to the dialog.
        if (IsIngredientShop)
            title += " 货物马上配送";

        UIUtil.ShowNPCDialog(title, shopBuilding.owner, OnConfirmBargainResult);

    }

    void OnConfirmBargainResult()
    {
        float ChangeRation = 0.05f;

        // Recomputes the same price as DoBuyAfterBargain from the stored totalPrice and
        // bargainResult, so the two formulas must stay in step.
        float priceFactor = 1f - this.bargainResult * ChangeRation;
        int discountedPrice = Mathf.FloorToInt(this.totalPrice * priceFactor);

        DoBuy(discountedPrice);
    }

    void DoBuy(int price)
    {
        DataSysUser userSys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // curShop comes from FindShop, so ingredient purchases go to that shop.
        userSys.BuyItems(curShop, purchaseItems, IsIngredientShop);
        userSys.CostMoney(price);

        UIUtil.ShowToast("购买成功!");

        App.SndMgr.Play("snd_buyItem", false);

        // The cart is emptied after paying. RefreshSummary then shows the empty-cart text.
        purchaseItems.Clear();

        //通知新手引导管理器
        if (App.Game.NewbieGuideMgr.IsDoingGuide)
        {
            App.Game.NewbieGuideMgr.NextStep();
        }
        CallWapperFunction("RefreshSummary", null);
    }

    //显示单个商品详情
    void HandleMarketClickItemMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        App.Game.GUIFrameMgr.Active(GUIFrameID.BuyItemFrame);
    }
}

public class MarketFrameWrapper : MonoBehaviour
{
    public UILabel lb_ShopName;
    public UIGrid itemsGrid;
    public GameObject itemPrefab;
    public UILabel lb_address;
    public UILabel lb_cart;

    public GameObject cartItemPrefab;
    public GameObject cartGroupGo;
    public GameObject goodsGroupGo;
    public UIGrid cartGrid;
    public GameObject addressBtnGo;

    void Start()
    {
        // A blank placeholder prefab puts every field right under the root; the prefab's goods list
        // and cart, shown in turn, hold itemsGrid and cartGrid, and the cart starts hidden.
        if (cartGrid.transform.parent == transform)
        {
            itemsGrid.transform.parent = goodsGroupGo.transform;
            cartGrid.transform.parent = cartGroupGo.transform;
            cartGroupGo.SetActive(false);
        }
        InitUI();
    }

    /// <summary>
    /// Re-initialises each goods row with its cart count. Row i is matched to Goods2Sell[i] by
    /// position, so the grid must keep InitUI's order. If several cart entries share a type, the
    /// last one's count wins. False keeps the cart rows when the call comes from a cart edit.
    /// </summary>
    void RefreshUI(bool bEmptyCart = true)
    {
        for (int i = 0; i < itemsGrid.transform.childCount; i++)
        {
            GameObject go = itemsGrid.transform.GetChild(i).gameObject;
            marketGoodsItem itemGo = go.GetComponent<marketGoodsItem>();
            Market.goodsItem curGoodsItem = null;
            for (int j = 0; j < MarketFrame.Instance.purchaseItems.Count; j++)
            {
                if (MarketFrame.Instance.purchaseItems[j].type == MarketFrame.Instance.Goods2Sell[i].type)
                {
                    curGoodsItem = MarketFrame.Instance.purchaseItems[j];
                }
            }

            int curItemCount = 0;
            if (curGoodsItem != null)
                curItemCount = curGoodsItem.count;
            itemGo.Initialized(MarketFrame.Instance.Goods2Sell[i], curItemCount);
        }
        RefreshSummary();
        if (bEmptyCart && cartGroupGo.activeSelf)
            ClearItemsShownInCart();
    }

    /// <summary>
    /// The label names only the first entry's type, followed by the total count and price. For
    /// example, 2 of type A and 3 of type B read as A plus 5 items. A found ingredient config marks
    /// the cart as ingredients, and only then is the address refreshed.
    /// </summary>
    void RefreshSummary()
    {
        bool isIngredient = false;
        if (MarketFrame.Instance.purchaseItems.Count > 0)
        {
            int totalPrice = 0;
            int totalCount = 0;
            int curType = -1;
            foreach (Market.goodsItem item in MarketFrame.Instance.purchaseItems)
            {
                if (curType < 0)
                    curType = item.type;
                totalPrice += item.price * item.count;
                totalCount += item.count;
            }
            string itemName = "";
            IngredientConfig curTypeConf = App.Game.GDHolder.GetIngredientConfig(curType);
            if (curTypeConf != null)
            {
                itemName = curTypeConf.name;
                isIngredient = true;
            }
            else
            {
                BagItemConfig bagItemConf = App.Game.GDHolder.GetBagItemConfig(curType);
                itemName = bagItemConf.name;
            }
            lb_cart.text = "[333333]" + itemName + "等" + totalCount + "件商品　总价[ff0000]" + totalPrice + "[-][-]";
        }
        else
            lb_cart.text = "[333333]您还没有挑选想买的物品[-]";

        if (isIngredient)
            RefreshAddress();
    }
    /// <summary>
    /// Needs curShop to be non-null, which means FindShop must have found a shop.
    /// </summary>
    void RefreshAddress()
    {
        lb_address.text = "[333333]购买的食材配送至 " + MarketFrame.Instance.curShop.name + " 街区" + MarketFrame.Instance.curShop.blockID + "[-]";
    }

    void InitUI()
    {
        lb_cart.text = "[333333]您还没有挑选想买的物品[-]";
        RefreshAddress();
        lb_ShopName.text = MarketFrame.Instance.shopBuilding.name;
        if (MarketFrame.Instance.IsIngredientShop)
        {
            addressBtnGo.SetActive(true);
        }
        else
        {
            addressBtnGo.SetActive(false);
            lb_address.text = "[333333]购买的道具会放入" + GameConfig.highLightColorCode + "背包[-][-]";
        }
        if (MarketFrame.Instance.Goods2Sell == null)
        {
            Logger.LogError("错误！ 商品列表为null");
            return;
        }
        foreach (Market.goodsItem item in MarketFrame.Instance.Goods2Sell)
        {
            AddItem(item);
        }

        // 设置grid Top对齐
        UIPanel panel = NGUITools.FindInParents<UIPanel>(itemsGrid.gameObject);
        Vector2 viewSize = panel.GetViewSize();
        Vector4 clipRange = panel.baseClipRegion;
        if (itemsGrid.arrangement == UIGrid.Arrangement.Horizontal && itemsGrid.pivot == UIWidget.Pivot.Top)
        {
            var to = itemsGrid.transform.localPosition;
            // Places the first row at the top of the view. With a view height of 600, a cell
            // height of 100 and a clip y of 0, y is 250.
            float y = viewSize.y * 0.5f - itemsGrid.cellHeight * 0.5f + clipRange.y;
            itemsGrid.transform.localPosition = new Vector3(to.x, y, to.z);
        }
    }

    void AddItem(Market.goodsItem item)
    {
        // New rows start with a count of 0; RefreshUI fills in the cart counts later.
        GameObject go = GameObject.Instantiate(itemPrefab) as GameObject;
        go.transform.parent = itemsGrid.transform;
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        go.GetComponent<marketGoodsItem>().Initialized(item, 0);
    }
    /// <summary>
    /// Rows are collected first and detached before Destroy. Unity destroys at the end of the
    /// frame, so undetached rows would still count as grid children.
    /// </summary>
    void ClearItemsShownInCart()
    {
        List<GameObject> goList = new List<GameObject>();
        for (int j = 0; j < cartGrid.transform.childCount; j++)
        {
            GameObject go = cartGrid.transform.GetChild(j).gameObject;
            goList.Add(go);
        }
        cartGrid.transform.DetachChildren();
        for (int j = 0; j < goList.Count; j++)
        {
            Logger.Log("destroy " +  goList[j].name);
            Destroy(goList[j]);
        }
        goList.Clear();
        
    }
    /// <summary>
    /// Toggles between the goods list and the cart. Leaving the cart destroys its rows, and opening
    /// it rebuilds them from purchaseItems.
    /// </summary>
    void ShowCart()
    {
        if (cartGroupGo.activeSelf) // 返回商品列表
        {
            ClearItemsShownInCart();
            cartGroupGo.SetActive(false);
            goodsGroupGo.SetActive(true);
            return;
        }
        else
        {
            cartGroupGo.SetActive(true);
            goodsGroupGo.SetActive(false);
        }

        foreach (Market.goodsItem item in MarketFrame.Instance.purchaseItems)
        {
            GameObject go = GameObject.Instantiate(cartItemPrefab) as GameObject;
            go.transform.parent = cartGrid.transform;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            // The position is zeroed here and left for Reposition to lay out.
            go.transform.localPosition = new Vector3(0f,0f,0f);

            CartItem cartItemGo = go.GetComponent<CartItem>();
            cartItemGo.Initialized(item);
        }
        cartGrid.Reposition();
        // 设置grid Top对齐
        UIPanel panel = NGUITools.FindInParents<UIPanel>(cartGrid.gameObject);
        Vector2 viewSize = panel.GetViewSize();
        Vector4 clipRange = panel.baseClipRegion;
        var to = cartGrid.transform.localPosition;
        float y = viewSize.y * 0.5f - cartGrid.cellHeight * 0.5f + clipRange.y;
        cartGrid.transform.localPosition = new Vector3(to.x, y, to.z);
    }

    void AddCartItemCount()
    {
        Logger.Log("AddCartItemCount");
        // Increments first, then checks the stock of goods with the same category, type and level.
        // With a stock of 3, a count of 4 shows a toast and drops back to 3.
        MarketFrame.Instance.itemInCartToModify.count++;
        foreach (Market.goodsItem item in MarketFrame.Instance.Goods2Sell)
        {
            if (item.category == MarketFrame.Instance.itemInCartToModify.category
                && item.type == MarketFrame.Instance.itemInCartToModify.type
                && item.level == MarketFrame.Instance.itemInCartToModify.level
                && MarketFrame.Instance.itemInCartToModify.count > item.count)
            {
                UIUtil.ShowToast("抱歉，目前只有" + item.count + "个库存");
                MarketFrame.Instance.itemInCartToModify.count--;
                return;
            }
        }

        // Only the matching cart row is redrawn. RefreshUI(false) then updates the goods rows and
        // the summary without clearing the cart.
        for (int j = 0; j < cartGrid.transform.childCount; j++)
        {
            CartItem cartItemGo = cartGrid.transform.GetChild(j).GetComponent<CartItem>();
            if (cartItemGo.item == MarketFrame.Instance.itemInCartToModify)
            {
                cartItemGo.Initialized(MarketFrame.Instance.itemInCartToModify);
                break;
            }
        }
        RefreshUI(false);
    }

    void MinusCartItem()
    {
        Logger.Log("MinusCartItem");
        // A count below zero is clamped to 0 and nothing is redrawn. A count of 0 is allowed, and
        // the entry stays in the cart.
        MarketFrame.Instance.itemInCartToModify.count--;
        if (MarketFrame.Instance.itemInCartToModify.count < 0)
        {
            MarketFrame.Instance.itemInCartToModify.count = 0;
            return;
        }

        for (int j = 0; j < cartGrid.transform.childCount; j++)
        {
            CartItem cartItemGo = cartGrid.transform.GetChild(j).GetComponent<CartItem>();
            if (cartItemGo.item == MarketFrame.Instance.itemInCartToModify)
            {
                cartItemGo.Initialized(MarketFrame.Instance.itemInCartToModify);
                break;
            }
        }
        RefreshUI(false);
    }

    void RemoveCartItem()
    {
        Logger.Log("RemoveCartItem");
        GameObject cartRow = null;
        for (int j = 0; j < cartGrid.transform.childCount; j++)
        {
            Transform go = cartGrid.transform.GetChild(j);
            CartItem cartItemGo = go.GetComponent<CartItem>();
            if (cartItemGo.item == MarketFrame.Instance.itemInCartToModify)
            {
                cartRow = go.gameObject;
                break;
            }
        }
        if (cartRow != null)
        {
            cartRow.transform.parent = null;
            Destroy(cartRow);
        }

        // The entry is removed from the cart by reference.
        MarketFrame.Instance.purchaseItems.Remove(MarketFrame.Instance.itemInCartToModify);
        cartGrid.Reposition();
        RefreshSummary();
    }

    void Update()
    {
        // Polls the bargain every frame. A result of 0 or more means BargainFrame has finished.
        if (MarketFrame.Instance.bWaitingForBargainResult
            && BargainFrame.instance.result >= 0)
        {
            MarketFrame.Instance.DoBuyAfterBargain();
        }
    }
}
