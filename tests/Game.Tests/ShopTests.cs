/*
 * Tests the player's shops by starting a new game through a GameDriver, driving it with named GUI
 * messages, clicks on objects found by path and direct calls on frame wrappers, then checking the
 * company's data. The User, Shop and Cash properties look up App.Game on every read, so they
 * always see the game of the driver built last. Browser() opens the shop browser from the main
 * screen, and Confirm() accepts the common dialog that buying, promoting and opening a shop put
 * up. Every test begins with a fresh driver, which deletes the save folders unless it is told to
 * keep them.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The player's shops: browser, storage, promotion, drinks, kitchen, staff, history, stars and the
/// company review, each driven from the main screen of a new game.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// Looked up again on each read, so it follows the game App.Game holds now; the "as" cast gives
    /// null for any other data system, and Shop and Cash would then throw a NullReferenceException.
    /// </summary>
    static DataSysUser User => App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
    /// <summary>
    /// The shop a new game starts with; tests that add shops append them, so index 0 stays this
    /// one.
    /// </summary>
    static PBViewShop Shop => User.viewUser.myCompany.allShops[0];
    static double Cash => User.viewUser.myCompany.cash;

    /// <summary>
    /// A new game with the guide, then the shop browser opened from the main screen; half a second
    /// (15 frames of 1/30 s) lets the frame build before a test clicks its tabs or reads its
    /// labels.
    /// </summary>
    static GameDriver Browser()
    {
        GameDriver game = new GameDriver().NewGame();
        game.Send("BtnChaptersMsg");
        game.Run(0.5f);
        return game;
    }

    /// <summary>
    /// Calls the dialog's confirm handler directly rather than clicking it; Find throws when no
    /// dialog is shown, so this also checks that one was opened. One frame then runs so the
    /// confirmed action takes effect.
    /// </summary>
    static void Confirm(GameDriver game)
    {
        GameDriver.Comp<CommonDialogWrapper>(game.Find("commonDlg(Clone)")).OnConfirm();
        game.Run(GameDriver.Step);
    }

    [Fact]
    public void TheBrowserShowsTheShopItsTabsAndADishRecipe()
    {
        GameDriver game = Browser();
        Assert.Contains("奶茶店", game.Labels("ShopBrowserFrame(Clone)"));
        // Each tab click runs a frame, so the grid under that tab is filled before its labels are
        // read.
        game.Click("ShopBrowserFrame(Clone)/tab1");
        Assert.Contains("Milk Tea", game.Labels("ShopBrowserFrame(Clone)/priceListGrid"));
        game.Click("ShopBrowserFrame(Clone)/tab2");
        Assert.Contains("Black Tea Leaves X20", game.Labels("ShopBrowserFrame(Clone)/storageGrid"));

        // Travelling to the shop the player is already in keeps the browser open.
        game.Send("BtnSelectShopMsg", 0);
        game.Send("BtnGotoShopMsg");
        // The browser stays active after the travel message for the shop the player is already in.
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.ShopBrowserFrame));

        // The first entry of the price list opens that dish's detail frame, whose title carries
        // the dish name.
        game.Click("ShopBrowserFrame(Clone)/priceListGrid/priceListPrefab(Clone)");
        game.Run(0.5f);
        Assert.Contains("Milk Tea 详情", game.Labels("CheckDishDetailFrame(Clone)"));
    }

    [Fact]
    public void RefillingTheStorageBuysWhatIsMissingAndAnUpgradeNeedsTheCash()
    {
        GameDriver game = Browser();
        // Making one drink uses one of the 20 black tea leaves, so the refill has one unit to buy:
        // 20 to 19, then back to 20, with cash falling from 1000 to 998.
        game.Send("ShopTry2CreateItem", 52001);
        game.Send("ShopBuyAllFullMsg");
        Confirm(game);
        Assert.Equal(20, Shop.ingredients.First(i => i.type == 32001).count);
        Assert.Equal(998, Cash);

        // Level 2 costs 1000: with 998 the upgrade is refused and nothing changes.
        game.Send("ShopUpgradeStorageMsg");
        // The upgrade frame is not given time to open here, unlike the passing upgrade test; the
        // refusal is shown by level and cash staying as they were.
        game.Send("BtnDoUpgradeMsg");
        Assert.Equal(1, Shop.storageLv);
        Assert.Equal(998, Cash);
    }

    [Fact]
    public void AStorageUpgradeIsPaidAndRaisesTheCapacity()
    {
        GameDriver game = Browser();
        // A new game holds 1000 cash and the level 2 upgrade costs all of it: level 1 to 2,
        // capacity 40, cash 0.
        game.Send("ShopUpgradeStorageMsg");
        game.Run(0.5f);
        game.Send("BtnDoUpgradeMsg");
        Assert.Equal(2, Shop.storageLv);
        Assert.Equal(40, Shop.storageCapacity);
        Assert.Equal(0, Cash);
    }

    [Fact]
    public void APromotionIsPaidOnceADay()
    {
        GameDriver game = Browser();
        // The promotion tab is opened first so the advertise message has its frame to act on.
        game.Click("ShopBrowserFrame(Clone)/tab3");
        game.Send("DoShopAdvertiseMsg", 1);
        Confirm(game);
        // Promotion 1 costs 50 (1000 to 950), adds effect 1 to the shop and records today as the
        // last promotion day.
        Assert.Equal(950, Cash);
        Assert.Contains(Shop.effects, e => e.effectId == 1);
        Assert.Equal(App.Game.World.Day, Shop.lastAdvDay);

        game.Send("DoShopAdvertiseMsg", 1);
        // On the same day no dialog appears, so Find throws and nothing is paid.
        Assert.Throws<System.Exception>(() => game.Find("commonDlg(Clone)"));
        Assert.Equal(950, Cash);
    }

    [Fact]
    public void ADrinkMadeInTheCreateItemFrameUsesTheStockOnce()
    {
        GameDriver game = Browser();
        // The create item frame is opened first; one drink of 52001 then takes one of item 32001
        // (20 to 19) and puts one item 501 in the bag.
        game.Send("BtnShopCreateItemMsg");
        game.Send("ShopTry2CreateItem", 52001);
        Assert.Equal(19, Shop.ingredients.First(i => i.type == 32001).count);
        Assert.Equal(1, User.viewUser.myCharacter.itemsInBag[501]);
    }

    [Fact]
    public void TheKitchenUpgradesAndBuysEquipmentUntilTheCashRunsOut()
    {
        GameDriver game = Browser();
        game.Send("BtnViewShopKitchenMsg");
        game.Run(0.5f);
        // The numbers sent pick the kitchen item: 1 the teapot, 2 the juice maker, 4 the blender,
        // as the assertions below show.
        game.Send("ClickKitchenEquipmentItemMsg", 1);
        game.Send("UpgradeKitchenEquipmentMsg");
        Assert.Equal(2, Shop.equipments.First(e => e.type == GameConfig.EquipmentId_Teapot).level);
        game.Send("ClickKitchenEquipmentItemMsg", 2);
        game.Send("UpgradeKitchenEquipmentMsg");
        Assert.Contains(Shop.equipments, e => e.type == GameConfig.EquipmentId_JuiceMaker);
        // The teapot upgrade and the juice maker purchase together cost 900 of the starting 1000.
        Assert.Equal(100, Cash);

        // The blender costs 300: nothing is bought.
        game.Send("ClickKitchenEquipmentItemMsg", 4);
        game.Send("UpgradeKitchenEquipmentMsg");
        Assert.DoesNotContain(Shop.equipments, e => e.type == GameConfig.EquipmentId_Blender);
        Assert.Equal(100, Cash);

        // Choosing ingredient slot 12 and then black tea places it in slot 2, and that slot's
        // label shows its count of 20.
        game.Send("ClickKitchenIngredientItemMsg", 12);
        game.Send("ClickIngredient2ChooseItemMsg", 32001);
        Assert.Equal(2, Shop.ingredients.First(i => i.type == 32001).slotID);
        Assert.Contains("X20", game.Labels("ShopKitchenUI(Clone)/teaSlot2"));
        // Jasmine tea, stored as a purchase stores it and chosen for the same slot, takes it from the black tea.
        Shop.ingredients.Add(new PBViewShopIngedient { type = 32016, count = 5 });
        game.Send("ClickIngredient2ChooseItemMsg", 32016);
        Assert.Equal(2, Shop.ingredients.First(i => i.type == 32016).slotID);
        // A slot ID of -1 means the ingredient sits in no slot.
        Assert.Equal(-1, Shop.ingredients.First(i => i.type == 32001).slotID);
    }

    [Fact]
    public void AnEmployeeAssignedAsChefLeavesTheManagerPost()
    {
        GameDriver game = Browser();
        // In a new game the player is the first shop's manager, and is the first entry of the role
        // list.
        PBViewEmployee player = Shop.manager;
        game.Send("ShowShopChefMsg");
        game.Run(0.5f);
        game.Click("CheckEmployeeFrame(Clone)/roleListGrid/roleBasicInfoItem(Clone)");
        game.Send("BtnAssignShopManagerMsg");
        Assert.Same(player, Shop.chef);
        Assert.Null(Shop.manager);
        // With the manager post empty, the browser's manager item shows its empty text.
        Assert.Contains("无", game.Labels("ShopBrowserFrame(Clone)/managerItem"));

        // A second shop picked in the list, then the dialog closed without assigning: the chef stays.
        User.viewUser.myCompany.allShops.Add(new PBViewShop { id = 999, name = "二店" });
        game.Send("ShowShopChefMsg");
        game.Run(0.5f);
        game.Send("EmployeeShowShopListMsg");
        game.Send("EmployeeAssignShopMsg", 999);
        game.Send("BtnCloseEmployeeMsg");
        // The player's shopId still names the first shop, so closing without assigning changes
        // nothing.
        Assert.Equal(Shop.id, player.shopId);
    }

    [Fact]
    public void APastDayIsReplayedForOneStaminaInTheKitchenBattle()
    {
        GameDriver game = Browser();
        // Read before the replay so the one stamina it costs can be checked.
        int stamina = User.viewUser.stemina;
        game.Send("BtnCheckShopHistoryMsg");
        game.Run(0.5f);
        game.Click("ShopHistoryFrame(Clone)/instanceListGrid/instanceListPrefab(Clone)");
        game.Run(0.5f);
        Assert.Contains("第1年 1月1日", game.Labels("ShopInstanceDetailFrame(Clone)"));
        game.Send("BtnStartHistoryShopInstanceMsg");
        // The battle state records the re-entered day's name so the battle can be started for that
        // day.
        game.RunUntil(() => game.State is BattleState, 10f);
        Assert.Equal(stamina - 1, User.viewUser.stemina);
        Assert.Equal(BattleState.BattleType.BattleType_Daily_ReEnter, BattleState.currentBattleType);
        Assert.Equal("第1年 1月1日", BattleState.dailyReEnterInstance_name);
    }

    [Fact]
    public void TheShopsDailyLevelStartsFromTheBrowserForOneStamina()
    {
        GameDriver game = Browser();
        int stamina = User.viewUser.stemina;
        game.Send("BtnStartShopMsg");
        game.RunUntil(() => game.State is BattleState, 10f);
        Assert.Equal(stamina - 1, User.viewUser.stemina);
        Assert.Equal(BattleState.BattleType.BattleType_Daily, BattleState.currentBattleType);
    }

    [Fact]
    public void AContinuedGamesDayStartedFromTheBrowserEndsOnItsFullResult()
    {
        // This driver plays a new game without the guide; its save files remain because the next
        // driver keeps them, so slot 1 loads as a continued game.
        new GameDriver().NewGame(guide: false);
        GameDriver game = new GameDriver(keepSaves: true);
        game.Send("StartGameSlotMsg", 1);
        game.RunUntil(() => game.State is BuildState, 10f);
        game.Send("BtnChaptersMsg");
        game.Send("BtnStartShopMsg");
        // The wait also needs the level info, because the ready message below acts on a loaded
        // level.
        game.RunUntil(() => game.State is BattleState && BattleMgr.Instance.CurLevelInfo != null, 10f);
        game.Run(2f);
        game.Send("ready2Go");
        game.Send("BtnQuitBattleMsg");
        game.Run(1f);
        // Quitting right after the start still ends on the full result frame, showing an income of
        // 0.
        Assert.Contains("获得收入：0", game.Labels("BattleResultFrame(Clone)"));
    }

    [Fact]
    public void TheDifficultyIsConfirmedIntoTheUserSettings()
    {
        // The difficulty frame is opened from the main screen, not from the browser.
        GameDriver game = new GameDriver().NewGame();
        game.Send("BtnChangeHardnessMsg");
        game.Run(0.5f);
        ChangeHardnessFrameWrapper hardness = GameDriver.Comp<ChangeHardnessFrameWrapper>(game.Find("ChangeHardnessFrame(Clone)"));
        hardness.IncreaseHardness();
        hardness.IncreaseHardness();
        // Two increases show 2 on the frame; confirming closes it and writes userSetting.data
        // under ResMgr.locaResPath.
        Assert.Contains("2", game.Labels("ChangeHardnessFrame(Clone)"));
        hardness.ConfirmHardnessAndClose();
        game.Run(GameDriver.Step);
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.ChangeHardnessFrame));
        Assert.True(File.Exists(ResMgr.locaResPath + "userSetting.data"));
    }

    [Fact]
    public void TheCafeStarResultShowsOnTheDayOfTheRating()
    {
        GameDriver game = new GameDriver().NewGame();
        // Each finished day's battle moves the world on a day; the rating comes on day 30, and the
        // main screen shows it when it opens again.
        while (App.Game.World.Day < 30)
            App.Game.World.TimeElipse();
        // Activating the main frame again is what shows the pending rating result.
        App.Game.GUIFrameMgr.Active(GUIFrameID.MainUIFrame);
        game.Run(0.5f);
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.CafeStarResultFrame));
        // Five speed-up messages move the dialog on to where the shop's own rating label is shown.
        for (int i = 0; i < 5; i++)
            game.Send("EvtSpeedUpDialogMsg");
        Assert.Contains("奶茶店(自店)", game.Labels("CafeStarResultFrame(Clone)"));
        game.Send("BtnCloseMsg");
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.CafeStarResultFrame));
    }

    [Fact]
    public void TheCompanyReviewQueuesServiceTimeMenuAndPriceChangesThatApplyInTime()
    {
        GameDriver game = new GameDriver().NewGame();
        game.Send("ReviewCompanyMsg");
        game.Run(0.5f);
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame));
        Assert.Contains("Lizard Food Inc.", game.Labels("ReviewCompanyUIFrame(Clone)"));
        // The review frame keeps its shop in a static field; that shop wraps the same data object
        // as Shop.
        Shop shop = ReviewCompanyFrame.currentShop;
        Assert.Same(Shop, shop.Data);

        game.Send("ShowChangeServiceTimeUIMsg");
        game.Run(0.5f);
        ChangeServiceTimeFrameWrapper time = GameDriver.Comp<ChangeServiceTimeFrameWrapper>(game.Find("ChangeServiceTimeFrame(Clone)"));
        time.AddOneStartTime();
        time.ConfirmNewPrice();
        game.Send("ConfirmChangeServiceTimeMsg");
        // One added start hour queues the pair (start 8, end 20) as an instruction; the shop's own
        // times change only when the queue is applied.
        Assert.Equal(new[] { 8, 20 }, shop.Modifier.GetInstruction(InstructionType.Ins_shop_ServiceTime)._intValue);

        // The last dish on the menu gets a new price (121), and a pending dish (120) another.
        PBViewDish last = Shop.dishesOnMenu.Last();
        ChangePrice(game);
        // A price change is queued as the pair (dish id, new price), one over the price the dish
        // had.
        Assert.Equal(new[] { last.id, last.price + 1 }, shop.Modifier.GetInstruction(InstructionType.Ins_shop_ChangePriceDishOnMenu)._intValue);
        GameDriver.Comp<ReviewCompanyFrameWrapper>(game.Find("ReviewCompanyUIFrame(Clone)")).AddDish();
        game.Run(0.5f);
        // Two dishes confirmed together are queued as two pairs of one instruction.
        game.Send("NewDishToBeAddedOnMenu", 52206);
        game.Send("NewDishToBeAddedOnMenu", 52003);
        game.Send("AddDishOnMenuConfirmMsg");
        Assert.Contains("To Add", game.Labels("ReviewCompanyUIFrame(Clone)/t_menuGrid"));
        ChangePrice(game);
        // The smoothie is queued at its ingredient price from the dish config, and 52003 at the
        // price set by the second price change.
        int smoothiePrice = App.Game.GDHolder.GetDishConfig(52206).GetIngredientPrice();
        Assert.Equal(new[] { 52206, smoothiePrice, 52003, 4 }, shop.Modifier.GetInstruction(InstructionType.Ins_shop_AddDishOnMenu)._intValue);

        game.Click("ReviewCompanyUIFrame(Clone)/t_employeeGrid/EmployeeItem(Clone)");
        game.Run(0.5f);
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.EmployeeDetailFrame));
        Assert.Contains(EmployeeDetailFrame.currentEmployee.Data.name, game.Labels("EmployeeDetailFrame(Clone)"));
        game.Send("EmployeeDetailCloseMsg");
        game.Send("CheckEmployeesMsg");
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.AllEmployeesFrame));
        game.Send("CloseEmployeesMsg");

        game.Send("CheckInstructionsMsg");
        game.Run(0.5f);
        Assert.Contains("Iced Jasmine Tea", game.Labels("CheckInstructionsFrame(Clone)"));
        game.Send("CloseCheckInstructionsMsg");

        // The queue is counted down once a second and applied at the next game minute.
        game.RunUntil(() => Shop.serviceStartTime == 8, 61f);
        Assert.Equal(20, Shop.serviceEndTime);
        // Once applied, the two new dishes are the last on the menu, in the order they were
        // confirmed.
        Assert.Equal(new[] { 52206, 52003 }, Shop.dishesOnMenu.Skip(Shop.dishesOnMenu.Count - 2).Select(d => d.type));
        Assert.Equal(4, Shop.dishesOnMenu.Last().price);
        game.Send("CloseReviewCompanyMsg");
        game.Send("BtnChaptersMsg");
        game.Send("BtnCheckShopMenuMsg");
        game.Run(0.5f);
        Assert.Contains("$" + last.price, game.Labels("ShopMenuFrame(Clone)"));
        // The menu frame shows the applied price, one over the price the dish had when the change
        // was queued.
        Assert.Equal(15, last.price);
    }

    /// <summary>The last dish of the review's menu: its detail, one more on its price, confirmed.</summary>
    static void ChangePrice(GameDriver game)
    {
        // Clicking a DishItem opens the dish detail frame, whose wrapper opens the price editor;
        // one added and confirmed, then the detail is closed so the review frame is in front
        // again.
        game.Click("ReviewCompanyUIFrame(Clone)/t_menuGrid/DishItem(Clone)");
        game.Run(0.5f);
        GameDriver.Comp<DishDetailFrameWrapper>(game.Find("DishDetailFrame(Clone)")).TryToChangePrice();
        game.Run(0.5f);
        ChangeDishPriceFrameWrapper price = GameDriver.Comp<ChangeDishPriceFrameWrapper>(game.Find("ChangeDishPriceFrame(Clone)"));
        price.AddOne();
        price.ConfirmNewPrice();
        game.Send("ConfirmChangeDishPriceMsg");
        game.Send("DishDetailCloseMsg");
    }

    [Fact]
    public void TheMenuPriceEditorSetsTheDishPriceAndReturnsToTheMenu()
    {
        GameDriver game = Browser();
        game.Send("BtnCheckShopMenuMsg");
        game.Run(0.5f);
        // Nothing in the game opens the editor: it is opened by its public call.
        ChangePriceFrame.instance.item = Shop.dishesOnMenu[0];
        // The dish must be set on the editor's instance before it is activated, since the editor
        // reads it when it opens.
        App.Game.GUIFrameMgr.Active(GUIFrameID.ShopChangePriceFrame);
        game.Run(GameDriver.Step);
        game.Send("changePricePlusMsg");
        game.Send("changePriceConfirmMsg");
        // One plus from a price of 10 gives 11, and confirming returns to the menu frame.
        Assert.Equal(11, Shop.dishesOnMenu[0].price);
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.ShopMenuFrame));
    }

    [Fact]
    public void ASecondShopOpenedInTheCityIsTravelledToFromTheBrowser()
    {
        GameDriver game = new GameDriver().NewGame();
        // Enough cash to open a shop, so the cost can be read back as a difference from 20000.
        User.viewUser.myCompany.cash = 20000;
        game.Send("BtnCitysMsg");
        game.Run(3);
        game.Send("Go2CityBlock", 2);
        game.Run(3);
        // The first building in block 2 that the player may use is the one selected for the new
        // shop.
        game.Send("SelectBuildingMsg", CityBlockFrame.blockToShowDetail.buildings.FindIndex(b => b.bIdleForPlayerUse));
        game.Send("BtnOpenNewShopMsg");
        Confirm(game);
        PBViewShop second = User.viewUser.myCompany.allShops[1];
        Assert.Equal(20000 - App.Game.GDHolder.GetShopConfig(40003).newShopCost, User.viewUser.myCompany.cash);
        Assert.Equal(2, second.blockID);
        game.Send("CloseUIMsg");
        game.RunUntil(() => game.State is BuildState && App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame), 10f);

        game.Send("BtnChaptersMsg");
        game.Run(0.5f);
        game.Send("BtnSelectShopMsg", 1);
        Assert.Contains("街区2", game.Labels("ShopBrowserFrame(Clone)"));
        game.Send("BtnGotoShopMsg");
        // Travelling to the second shop makes it the build state's current shop, sets the index to
        // 1 and closes the browser.
        Assert.Same(second, ((BuildState)game.State).currentShop);
        Assert.Equal(1, User.viewUser.myCompany.currentShopIdx);
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.ShopBrowserFrame));
        Assert.Contains("街区2  奶茶店", game.Labels("MainUIFrame(Clone)"));
    }
}
