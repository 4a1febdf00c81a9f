/*
 * Drives the market screens through a GameDriver the way a player would, by sending UI messages
 * and clicking named objects, then checks cash, shop shelves, bags, cart contents and toast text.
 * Each test starts a new game, walks into a shop of a given type through the city block screen,
 * clears the shopkeeper's dialog and only then touches goods. Shared state is read live from
 * App.Game, so a helper such as Cash or Toast gives whatever the current frame holds. Message
 * order matters: a goods item must be clicked before buyItem messages are sent, and items must be
 * confirmed into the cart before MarketBuyItemMsg.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MarketTests
{
    /// <summary>
    /// The as cast yields null if the user data system is some other type, so a failed lookup
    /// surfaces as a NullReferenceException in the members built on it.
    /// </summary>
    static DataSysUser User => App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

    static double Cash => User.viewUser.myCompany.cash;

    static bool IsActive(int frame) => App.Game.GUIFrameMgr.IsActive(frame);

    /// <summary>
    /// Reads the text of the most recently spawned toast's message label; it throws if no toast
    /// object exists yet.
    /// </summary>
    static string Toast(GameDriver game) => GameDriver.Comp<UILabel>(game.Find("ToastUI(Clone)/MessageLabel")).text;

    /// <summary>From the main screen into the player's city block, then into its first building of that shop type.</summary>
    static Sandbox.CityBuilding EnterShop(GameDriver game, int shopType)
    {
        game.Send("BtnCitysMsg");
        // Waits at most 10 seconds of game time for the city block screen, so the block whose
        // buildings are read next is already set.
        game.RunUntil(() => IsActive(GUIFrameID.CityBlockFrame), 10f);
        return EnterShopInSameBlock(game, shopType);
    }

    static Sandbox.CityBuilding EnterShopInSameBlock(GameDriver game, int shopType)
    {
        // First throws when the shown block has no building of this shop type, which fails the
        // test before any message is sent.
        Sandbox.CityBuilding building = CityBlockFrame.blockToShowDetail.buildings.First(b => b.shopType == shopType);
        game.Send("SelectBuildingMsg", building.houseId);
        game.Send("BtnShoppingMsg");
        // A short run lets the shop's frame open before the caller checks which frame is active.
        game.Run(0.2f);
        return building;
    }

    static void CloseDialog(GameDriver game)
    {
        // Gives the shopkeeper's dialog one tenth of a second to appear before it is tested for.
        game.Run(0.1f);
        // Sends at most ten speed-up messages, each advancing the dialog, and stops as soon as it
        // closes; the assert then fails if ten were not enough.
        for (int i = 0; i < 10 && IsActive(GUIFrameID.NPCDialogFrame); i++)
            game.Send("EvtSpeedUpDialogMsg");
        Assert.False(IsActive(GUIFrameID.NPCDialogFrame));
    }

    /// <summary>Starts the reels, stops them one by one and waits until the bargain frame has closed on its result.</summary>
    static int PlayReels(GameDriver game)
    {
        Assert.True(IsActive(GUIFrameID.BargainFrame));
        // The first start message spins the reels; the three later ones, 0.4 seconds apart, each
        // stop one reel.
        game.Send("BarginStartMsg");
        for (int i = 0; i < 3; i++)
        {
            game.Run(0.4f);
            game.Send("BarginStartMsg");
        }
        // The frame closes by itself once the result is settled; the result is read from the
        // static instance after that.
        game.RunUntil(() => !IsActive(GUIFrameID.BargainFrame), 10f);
        return BargainFrame.instance.result;
    }

    /// <summary>
    /// Sums every ingredient stack of that type, so split stacks count together and an absent type
    /// gives 0.
    /// </summary>
    static int Shelf(PBViewShop shop, int type) => shop.ingredients.Where(i => i.type == type).Sum(i => i.count);

    static Market.goodsItem Goods(string name) =>
        MarketFrame.Instance.Goods2Sell.First(g => App.Game.GDHolder.GetIngredientConfig(g.type).name == name);

    [Fact]
    public void BuyingAtACityMarketFillsTheCartAndStoresThePaidGoodsInTheShop()
    {
        GameDriver game = new GameDriver().NewGame();
        EnterShop(game, ShopType.IngredientShop);
        Assert.True(IsActive(GUIFrameID.MarketFrame));
        CloseDialog(game);
        Market.goodsItem lemon = Goods("Lemon");
        PBViewShop shop = MarketFrame.Instance.curShop;
        double cash = Cash;

        // Clicking a goods item opens the quantity frame, which starts at 1 as the single confirm
        // in the next test shows.
        game.Click("MarketFrame(Clone)/goodsGroupGo/itemsGrid/Lemon");
        Assert.True(IsActive(GUIFrameID.BuyItemFrame));
        // The quantity goes 1, 2, 3 and back to 2, so two lemons are confirmed into the cart;
        // sugar is confirmed at 1.
        game.Send("buyItemPlusMsg");
        game.Send("buyItemPlusMsg");
        game.Send("buyItemMinusMsg");
        game.Send("buyItemConfirmMsg");
        game.Click("MarketFrame(Clone)/goodsGroupGo/itemsGrid/Sugar");
        game.Send("buyItemConfirmMsg");
        game.Send("MarketShowCartMsg");
        // In the cart, add takes lemons to 3, sugar is removed outright, and minus brings lemons
        // back to 2, so the cart shows only the lemon row.
        game.Click("MarketFrame(Clone)/cartGroupGo/cartGrid/CartItem Lemon/addBtn");
        game.Click("MarketFrame(Clone)/cartGroupGo/cartGrid/CartItem Sugar/removeBtn");
        game.Click("MarketFrame(Clone)/cartGroupGo/cartGrid/CartItem Lemon/minusBtn");
        Assert.Equal(new[] { "Lemon", "$" + lemon.price, "2" }, game.Labels("MarketFrame(Clone)/cartGroupGo/cartGrid"));

        game.Send("MarketBuyItemMsg");
        // Paying removes exactly 2 times the unit price, the two lemons go onto the shop's shelf
        // and the cart empties.
        Assert.Equal(cash - 2 * lemon.price, Cash);
        Assert.Equal(2, Shelf(shop, lemon.type));
        Assert.Equal("购买成功!", Toast(game));
        Assert.Empty(MarketFrame.Instance.purchaseItems);
    }

    [Fact]
    public void ACityMarketInABlockWithoutThePlayersShopDeliversToTheCurrentShop()
    {
        GameDriver game = new GameDriver().NewGame();
        PBViewShop shop = ((BuildState)game.State).currentShop;
        game.Send("BtnCitysMsg");
        game.RunUntil(() => IsActive(GUIFrameID.CityBlockFrame), 10f);
        // Moves to city block 2, which holds none of the player's shops; three seconds let the
        // move finish before the market there is entered.
        game.Send("Go2CityBlock", 2);
        game.Run(3);
        EnterShopInSameBlock(game, ShopType.IngredientShop);
        CloseDialog(game);
        // With no own shop in that block, the market delivers to the shop the build state is
        // showing.
        Assert.Same(shop, MarketFrame.Instance.curShop);

        game.Click("MarketFrame(Clone)/goodsGroupGo/itemsGrid/Lemon");
        game.Send("buyItemConfirmMsg");
        game.Send("MarketBuyItemMsg");
        Assert.Equal(1, Shelf(shop, Goods("Lemon").type));
    }

    [Fact]
    public void BuyingForMoreThanTheCashIsRefusedAndKeepsTheCart()
    {
        GameDriver game = new GameDriver().NewGame();
        game.Send("OpenDebugToolMsg");
        // Sets the company's money to 3 through the debug tool before any shop is entered.
        game.Type("DebugToolFrame(Clone)/input_money", "3");
        game.Send("DebugChangeMoneyMsg");
        game.Send("CloseDebugToolMsg");
        EnterShop(game, ShopType.IngredientShop);
        CloseDialog(game);
        PBViewShop shop = MarketFrame.Instance.curShop;

        game.Click("MarketFrame(Clone)/goodsGroupGo/itemsGrid/Lemon");
        // Two lemons (the starting 1 plus one) cost more than the 3 in hand, so the purchase is
        // refused.
        game.Send("buyItemPlusMsg");
        game.Send("buyItemConfirmMsg");
        game.Send("MarketBuyItemMsg");

        Assert.Equal("糟糕，钱不够了", Toast(game));
        // A refused purchase takes no cash, stocks nothing and leaves the cart's two lemons in
        // place.
        Assert.Equal(3.0, Cash);
        Assert.Equal(0, Shelf(shop, Goods("Lemon").type));
        Assert.Equal(2, MarketFrame.Instance.purchaseItems.Single().count);
    }

    [Fact]
    public void QuantitiesStayWithinStorageAndStock()
    {
        GameDriver game = new GameDriver().NewGame();
        EnterShop(game, ShopType.IngredientShop);
        CloseDialog(game);
        PBViewShop shop = MarketFrame.Instance.curShop;
        // Buying with an empty cart only shows a toast.
        game.Send("MarketBuyItemMsg");
        Assert.Equal("您还没有挑选想买的物品", Toast(game));

        // The storage holds a full shelf of black tea, and five more bought: the most it takes is
        // nothing, which costs nothing.
        game.Click("MarketFrame(Clone)/goodsGroupGo/itemsGrid/Black Tea Leaves");
        for (int i = 0; i < 4; i++)
            game.Send("buyItemPlusMsg");
        game.Send("buyItemConfirmMsg");
        game.Send("MarketBuyItemMsg");
        // The shelf now holds a full storage load plus the five just bought, so it is over
        // capacity.
        Assert.Equal(shop.storageCapacity + 5, Shelf(shop, Goods("Black Tea Leaves").type));
        double cash = Cash;
        game.Click("MarketFrame(Clone)/goodsGroupGo/itemsGrid/Black Tea Leaves");
        // Max on a type already at or over capacity gives 0, and minus cannot take it below 0, so
        // confirming and buying leaves cash unchanged.
        game.Send("buyItemMaxMsg");
        Assert.Equal(0, BuyItemFrame.instance.countToBuy);
        game.Send("buyItemMinusMsg");
        Assert.Equal(0, BuyItemFrame.instance.countToBuy);
        game.Send("buyItemConfirmMsg");
        game.Send("MarketBuyItemMsg");
        Assert.Equal(cash, Cash);
        game.Click("MarketFrame(Clone)/goodsGroupGo/itemsGrid/Lemon");
        // Lemons are not stocked yet, so max gives the whole storage capacity.
        game.Send("buyItemMaxMsg");
        Assert.Equal(shop.storageCapacity, BuyItemFrame.instance.countToBuy);
        game.Send("buyItemCancelMsg");
        game.Send("BtnCloseMarketMsg");

        // A gift shop's stock is counted: the cart cannot go past it.
        EnterShopInSameBlock(game, 2);
        CloseDialog(game);
        Market.goodsItem goods = MarketFrame.Instance.Goods2Sell[0];
        string name = App.Game.GDHolder.GetBagItemConfig(goods.type).name;
        game.Click("MarketFrame(Clone)/goodsGroupGo/itemsGrid/" + name);
        game.Send("buyItemMaxMsg");
        // Max stops at the goods item's stock count, and plus past it leaves the count unchanged.
        Assert.Equal(goods.count, BuyItemFrame.instance.countToBuy);
        game.Send("buyItemPlusMsg");
        Assert.Equal(goods.count, BuyItemFrame.instance.countToBuy);
        game.Send("buyItemConfirmMsg");
        game.Send("MarketShowCartMsg");
        game.Click("MarketFrame(Clone)/cartGroupGo/cartGrid/CartItem " + name + "/addBtn");
        // Adding past the stock from the cart row is refused with a toast naming the stock count,
        // and the cart keeps its count.
        Assert.Equal("抱歉，目前只有" + goods.count + "个库存", Toast(game));
        Assert.Equal(goods.count, MarketFrame.Instance.purchaseItems.Single().count);
    }

    [Fact]
    public void FullStorageShelvesRefuseMoreAndLeaveTheCartAsItWas()
    {
        GameDriver game = new GameDriver().NewGame();
        EnterShop(game, ShopType.IngredientShop);
        CloseDialog(game);
        PBViewShop shop = MarketFrame.Instance.curShop;
        void Add(string name)
        {
            game.Click("MarketFrame(Clone)/goodsGroupGo/itemsGrid/" + name);
            game.Send("buyItemConfirmMsg");
        }
        // The black tea and three kinds bought take four of the six shelves, the cart's two kinds the rest.
        Add("Jasmine Tea Leaves");
        Add("Lemon");
        Add("Sugar");
        game.Send("MarketBuyItemMsg");
        Add("Lemon");
        Add("Sugar");
        // The third kind of goods would need one more shelf than the shop has, so confirming it is
        // refused.
        game.Click("MarketFrame(Clone)/goodsGroupGo/itemsGrid/Lemon");
        game.Send("buyItemPlusMsg");
        game.Send("buyItemConfirmMsg");
        // The toast quotes the shop's shelf count, the quantity frame stays open, and both cart
        // rows stay at 1.
        Assert.Equal("配送店铺仓库货架不足(" + shop.storageGridsCount + ")， 请先升级仓库吧", Toast(game));
        Assert.True(IsActive(GUIFrameID.BuyItemFrame));
        Assert.All(MarketFrame.Instance.purchaseItems, item => Assert.Equal(1, item.count));
    }

    [Fact]
    public void BargainingLowersThePriceByFivePercentAMatchedReel()
    {
        GameDriver game = new GameDriver().NewGame();
        // Bargaining unlocks on day 8 of the first month; the flag stands in for seven business days.
        User.viewUser.bBargain = true;
        EnterShop(game, ShopType.IngredientShop);
        CloseDialog(game);
        Market.goodsItem lemon = Goods("Lemon");
        double cash = Cash;

        game.Click("MarketFrame(Clone)/goodsGroupGo/itemsGrid/Lemon");
        game.Send("buyItemMaxMsg");
        game.Send("buyItemConfirmMsg");
        // The total is the cart's whole lemon quantity times the unit price, read before the
        // purchase empties the cart.
        int total = MarketFrame.Instance.purchaseItems.Single().count * lemon.price;
        // Requires a total of at least 10, which the bargaining path in this test relies on.
        Assert.True(total >= 10);
        game.Send("MarketBuyItemMsg");
        // With bargaining unlocked, buying starts a shopkeeper dialog that leads into the reels
        // instead of paying at once.
        Assert.True(IsActive(GUIFrameID.NPCDialogFrame));
        CloseDialog(game);

        int result = PlayReels(game);
        Assert.InRange(result, 0, 3);
        CloseDialog(game);
        // Each matched reel takes 5% off, rounded down: a total of 30 with 3 matches is 30 times
        // 0.85, 25.5, so 25 is paid.
        Assert.Equal(cash - Mathf.FloorToInt(total * (1f - result * 0.05f)), Cash);
    }

    [Fact]
    public void BuyingByPhoneDeliversToTheCurrentShop()
    {
        GameDriver game = new GameDriver().NewGame();
        PBViewShop shop = ((BuildState)game.State).currentShop;
        double cash = Cash;
        // The phone's shop opens from the main screen with no city visit.
        game.Send("CheckPhoneMsg");
        Assert.True(IsActive(GUIFrameID.PhoneFrame));
        game.Run(0.1f);

        game.Click("PhoneFrame(Clone)/page0/goodsGroupGo/itemsGrid/Lemon");
        game.Send("buyItemPlusMsg");
        game.Send("buyItemConfirmMsg");
        // The phone keeps its own cart, here holding one lemon item with count 2.
        Market.goodsItem lemon = PhoneFrame.Instance.purchaseItems.Single();
        game.Send("MarketBuyItemMsg");

        Assert.Equal(cash - 2 * lemon.price, Cash);
        Assert.Equal(2, Shelf(shop, lemon.type));
        // The phone purchase shows its own delivery toast; closing the phone returns to the main
        // screen.
        Assert.Equal("购买成功！货物马上配送", Toast(game));
        game.Send("BtnClosePhoneMsg");
        Assert.True(IsActive(GUIFrameID.MainUIFrame));
    }

    [Fact]
    public void GoodsOfAGiftShopGoToThePlayersBagAndAnNPCsBagListsItsItems()
    {
        GameDriver game = new GameDriver().NewGame();
        // The building is kept so its owner can be looked up after the market closes.
        Sandbox.CityBuilding building = EnterShop(game, 2);
        CloseDialog(game);
        int type = MarketFrame.Instance.Goods2Sell[0].type;
        string name = App.Game.GDHolder.GetBagItemConfig(type).name;
        game.Click("MarketFrame(Clone)/goodsGroupGo/itemsGrid/" + name);
        game.Send("buyItemConfirmMsg");
        game.Send("MarketBuyItemMsg");
        // Gift shop goods go into the player's bag, keyed by item type, rather than onto a shop
        // shelf.
        Assert.Equal(1, User.viewUser.myCharacter.itemsInBag[type]);
        game.Send("BtnCloseMarketMsg");

        Sandbox.Character owner = App.Game.World.GetCharacterByID(building.owner);
        game.Click("CityBlockFrame(Clone)/buildingOwner");
        Assert.True(IsActive(GUIFrameID.CityBlockNPCDetailFrame));
        game.Send("ShowNPCBagMsg");
        Assert.True(IsActive(GUIFrameID.BagFrame));
        game.Run(0.1f);
        // The NPC's bag frame holds one grid child per bag entry, and each entry's count appears
        // as a label of X followed by the count.
        Assert.Equal(owner.itemsInBag.Count, game.Find("BagFrame(Clone)/itemsGrid").transform.childCount);
        foreach (var item in owner.itemsInBag)
            Assert.Contains("X" + item.Value, game.Labels("BagFrame(Clone)/itemsGrid"));
        game.Send("CloseBagMsg");
        Assert.False(IsActive(GUIFrameID.BagFrame));

        // The player's profile lists the bought goods in its bag, without the empty-bag note.
        game.Send("BtnCloseCityNPCDetailMsg");
        // Leaves the detail frame and then the city screen, waiting up to 10 seconds for the main
        // screen.
        game.Send("CloseUIMsg");
        game.RunUntil(() => IsActive(GUIFrameID.MainUIFrame), 10f);
        game.Send("PlayerRoleDetailMsg");
        game.Run(0.2f);
        game.Click("PlayerCharacterFrame(Clone)/tab2");
        // The bag tab of the player's profile shows the single bought item and hides the empty-bag
        // note.
        Assert.Equal(1, game.Find("PlayerCharacterFrame(Clone)/page2/scrollView/bagItemsGrid").transform.childCount);
        Assert.False(game.Find("PlayerCharacterFrame(Clone)/page2/lb_emptyBag").activeSelf);
    }

    [Fact]
    public void TheSlotMachineTakesTicketAndCashAndPaysAHundredAMatchedReel()
    {
        GameDriver game = new GameDriver().NewGame();
        // Shop type 4 opens the slot machine frame instead of a market.
        EnterShop(game, 4);
        Assert.True(IsActive(GUIFrameID.TigerMachineFrame));
        double cash = Cash;
        Assert.Equal(1, User.viewUser.tigerMachineTickets);

        game.Send("BtnStartTigerMachineMsg");
        // Starting asks for confirmation in a common dialog; confirming takes the one ticket and
        // 100 cash before the reels run.
        GameDriver.Comp<CommonDialogWrapper>(game.Find("commonDlg(Clone)")).OnConfirm();
        Assert.Equal(cash - 100, Cash);
        Assert.Equal(0, User.viewUser.tigerMachineTickets);
        int result = PlayReels(game);
        CloseDialog(game);
        // Each matched reel pays 100, so with 2 matches cash ends 100 above where it started, and
        // the day's rewards record the 200.
        Assert.Equal(cash - 100 + 100 * result, Cash);
        Assert.Equal(100 * result, User.viewUser.tigerMachineTodayRewards);

        game.Run(0.5f);
        game.Send("BtnStartTigerMachineMsg");
        // With no ticket left the start is refused with a toast: no cash is taken and the reels'
        // frame never opens.
        GameDriver.Comp<CommonDialogWrapper>(game.Find("commonDlg(Clone)")).OnConfirm();
        Assert.Equal("糟糕，今天的入场券不够了", Toast(game));
        Assert.Equal(cash - 100 + 100 * result, Cash);
        Assert.False(IsActive(GUIFrameID.BargainFrame));
    }
}
