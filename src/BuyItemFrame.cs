/*
 * Runs the modal dialog that picks how many of one market item to put in a cart. Active resets the
 * count to one, finds the shop the goods go to, and has the UI wrapper redraw. Plus, minus and max
 * messages adjust countToBuy within stock and storage limits, then redraw. Confirm either merges
 * the count into a matching cart line of the phone or market frame or adds a new line, after
 * checking the shop's storage grids. It then closes and sends MarketAddToCartMsg. Every handler
 * ignores messages while the frame is inactive.
 */
using UnityEngine;


public class BuyItemFrame : GUIFrame
{
    /// <summary>
    /// Set only by the first frame constructed; BuyItemWrapper reads the item, count, cost and shop
    /// through it.
    /// </summary>
    public static BuyItemFrame instance;
    /// <summary>
    /// Goods entry being bought. Its count caps the quantity, and its price times countToBuy gives
    /// totalCost.
    /// </summary>
    public Market.goodsItem item;
    public PBViewShop curShop;
    public int countToBuy;
    /// <summary>
    /// Written by BuyItemWrapper.RefreshUI, not by this class.
    /// </summary>
    public int totalCost;

    public BuyItemFrame(int id) : base(id)
    {
        if(instance == null)
        {
            instance = this;
        }
        needBlurScene = false;
        haveShowAnimation = false;
        isModal = true;
    }

    /// <summary>
    /// The target shop is the one open in build mode. Otherwise it is the player's shop on the
    /// block whose details are shown, or the company's current shop where that block has none.
    /// </summary>
    private void FindShop()
    {
        // The as-cast yields null outside build mode, which sends the lookup to the block-detail
        // branch.
        BuildState bs = App.Game.GameStateMgr.ActiveState as BuildState;
        curShop = null;
        if (bs != null)
        {
            curShop = bs.currentShop;
        }
        else if (CityBlockFrame.blockToShowDetail != null)
        {
            DataSysUser dsu = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
            // Defaults to the company's current shop before searching for one on the shown block.
            curShop = dsu.viewUser.myCompany.allShops[dsu.viewUser.myCompany.currentShopIdx];
            foreach (PBViewShop shop in dsu.viewUser.myCompany.allShops)
            {
                if (shop.blockID == CityBlockFrame.blockToShowDetail.blockID)
                {
                    curShop = shop;
                    break;
                }
            }
        }
    }

    public override void Active()
    {
        base.Active();
        // The count is reset before the shop lookup and redraw, so each opening starts at one and
        // the wrapper sees this opening's shop.
        this.countToBuy = 1;
        FindShop();
        CallWapperFunction("RefreshUI", null);
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("buyItemConfirmMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBuyItemConfirmMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("buyItemCancelMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBuyItemCancelMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("buyItemPlusMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBuyItemPlusMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("buyItemMinusMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBuyItemMinusMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("buyItemMaxMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBuyItemMaxMsg));
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("buyItemConfirmMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBuyItemConfirmMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("buyItemCancelMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBuyItemCancelMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("buyItemPlusMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBuyItemPlusMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("buyItemMinusMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBuyItemMinusMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("buyItemMaxMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBuyItemMaxMsg));
    }

    private void HandleBuyItemConfirmMsg(GUIMsg msg)
    {
        // Messages reach every registered frame, so an inactive frame must not act on them.
        if (!IsActive)
            return;

        bool bAdded = false;
        bool isIngredient = item.IsIngredients();
        // A cart line to merge into takes its new count only once the shelf check has passed.
        Market.goodsItem merged = null;
        int mergedCount = 0;

        // If both the phone and market frames are active, the phone cart wins.
        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.PhoneFrame))
        {
            foreach (var pItem in PhoneFrame.Instance.purchaseItems)
            {
                // A cart line matches on category, type and level together.
                if (pItem.category == item.category && pItem.type == item.type && pItem.level == item.level)
                {
                    int available = 0;

                    // No break follows a match, so the last matching market entry sets the stock.
                    // With no match, the stock is 0, and the merged count drops to 0.
                    for (int i = 0; i < App.Game.Market.IngredientGoodsItems.Count; i++)
                    {
                        if (App.Game.Market.IngredientGoodsItems[i].type == item.type && App.Game.Market.IngredientGoodsItems[i].category == item.category && App.Game.Market.IngredientGoodsItems[i].level == item.level)
                        {
                            available = App.Game.Market.IngredientGoodsItems[i].count;
                        }
                    }

                    merged = pItem;
                    // The merged count is capped by stock. For example, with 4 in the cart, 3 more
                    // chosen and 5 in stock, the line becomes min(7, 5) = 5.
                    mergedCount = Mathf.Min(pItem.count + this.countToBuy, available);
                    bAdded = true;
                    break;
                }
            }
        }
        else if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.MarketFrame))
        {
            foreach (var pItem in MarketFrame.Instance.purchaseItems)
            {
                if (pItem.category == item.category && pItem.type == item.type && pItem.level == item.level)
                {
                    int available = 0;
                    foreach (var gItem in MarketFrame.Instance.Goods2Sell)
                    {
                        if (gItem.type == item.type && gItem.category == item.category && gItem.level == item.level)
                        {
                            available = gItem.count;
                        }
                    }

                    merged = pItem;
                    mergedCount = Mathf.Min(pItem.count + this.countToBuy, available);
                    bAdded = true;
                    break;
                }
            }
        }

        // Counts the shop's stored ingredients of kinds 1–3. This count is taken only when merging
        // an ingredient, and is otherwise 0.
        int shelfCount = 0;
        if (isIngredient)
        {
            if (bAdded)
            {
                foreach (PBViewShopIngedient ingrt in curShop.ingredients)
                {
                    IngredientConfig iConfig = App.Game.GDHolder.GetIngredientConfig(ingrt.type);
                    if (iConfig.kind == 1 || iConfig.kind == 2 || iConfig.kind == 3)
                        shelfCount++;
                }
            }
        }

        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.PhoneFrame))
        {
            // The phone cart checks grids for every item, while the market cart checks only
            // ingredients. For example, with 6 grids, 2 counted and 4 cart lines, 2 + 4 >= 6 shows
            // the toast.
            if (shelfCount + PhoneFrame.Instance.purchaseItems.Count >= curShop.storageGridsCount)
            {
                UIUtil.ShowToast("配送店铺仓库货架不足(" + curShop.storageGridsCount + ")， 请先升级仓库吧");
                // Returning here leaves the dialog open and the cart as it was.
                return;
            }

            if (!bAdded)
            {
                // A new cart line copies category, type, level and price from the item, and takes
                // the chosen count.
                Market.goodsItem pi = new Market.goodsItem();
                pi.category = item.category;
                pi.type = item.type;
                pi.level = item.level;
                pi.price = item.price;
                pi.count = this.countToBuy;
                PhoneFrame.Instance.purchaseItems.Add(pi);
            }
        }
        else if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.MarketFrame))
        {
            if (isIngredient && shelfCount + MarketFrame.Instance.purchaseItems.Count >= curShop.storageGridsCount)
            {
                UIUtil.ShowToast("配送店铺仓库货架不足(" + curShop.storageGridsCount + ")， 请先升级仓库吧");
                return;
            }

            if (!bAdded)
            {
                Market.goodsItem pi = new Market.goodsItem();
                pi.category = item.category;
                pi.type = item.type;
                pi.level = item.level;
                pi.price = item.price;
                pi.count = this.countToBuy;
                MarketFrame.Instance.purchaseItems.Add(pi);
            }
        }

        // The merged count is written only now, after the grid check has passed.
        if (bAdded)
            merged.count = mergedCount;

        if (App.Game.NewbieGuideMgr.IsDoingGuide)
        {
            App.Game.NewbieGuideMgr.NextStep();
        }

        // The dialog closes before the cart message goes out, so the cart's handler runs with this
        // frame already inactive.
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.BuyItemFrame);

        QuickParamMsg msgCart = new QuickParamMsg("MarketAddToCartMsg");
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msgCart);
    }

    private void HandleBuyItemCancelMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.BuyItemFrame);
    }

    private void HandleBuyItemMaxMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // The count of this ingredient type already stored in the shop; it stays 0 if none is
        // stored.
        int onShelfCount = 0;
        if (item.IsIngredients())
        {
            foreach (PBViewShopIngedient ingrt in curShop.ingredients)
            {
                if (ingrt.type == item.type)
                {
                    onShelfCount = ingrt.count;
                    break;
                }
            }

            // Capped by capacity and stock, then cut to what still fits. For example, capacity 20,
            // stock 50 and 8 stored give 20, then 28 > 20, so 12.
            this.countToBuy = Mathf.Min(curShop.storageCapacity, this.item.count);
            if (this.countToBuy + onShelfCount > curShop.storageCapacity)
            {
                // More already stored than the capacity leaves room for nothing.
                this.countToBuy = Mathf.Max(0, curShop.storageCapacity - onShelfCount);
            }
        }
        else
        {
            int available = 0;
            // Other goods take their whole stock in the market frame's current non-ingredient
            // shop, or 0 when not listed.
            foreach (Market.goodsItem gItem in MarketFrame.Instance.curNonIngredientShop.goods)
            {
                if (gItem.type == item.type && gItem.category == item.category && gItem.level == item.level)
                {
                    available = gItem.count;
                    break;
                }
            }
            this.countToBuy = available;
        }

        CallWapperFunction("RefreshUI", null);
        if (App.Game.NewbieGuideMgr.IsDoingGuide)
        {
            App.Game.NewbieGuideMgr.NextStep();
        }
    }

    private void HandleBuyItemPlusMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        // Plus stops at the item's stock, and Minus stops at zero.
        this.countToBuy = Mathf.Min(this.countToBuy + 1, this.item.count);
        CallWapperFunction("RefreshUI", null);
    }

    private void HandleBuyItemMinusMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        this.countToBuy = Mathf.Max(this.countToBuy - 1, 0);
        CallWapperFunction("RefreshUI", null);
    }
}
