/*
 * End-to-end xUnit tests that play the game through a GameDriver: each test starts a new game,
 * sends UI messages by name, lets game time run, taps and drags scene objects, then checks user
 * data, the battle manager and which frames are open or what labels they show. Fight, Cook, Serve
 * and ReturnToMain are chained in that order by most tests: Fight enters the battle and collects
 * customers as they arrive, Cook and Serve make and hand over their dishes, and ReturnToMain
 * leaves for the main screen. All state is shared through static singletons (App.Game,
 * BattleMgr.Instance, BattleState.Instance), so values are read fresh after each step rather than
 * kept.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// Looked up on each use, so it reflects whatever data system App.Game holds at that moment;
    /// the `as` cast gives null if that entry is another type.
    /// </summary>
    static DataSysUser User => App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

    /// <summary>Waits for the kitchen, then sends the start panel's "ready2Go" and clicks through a guide.</summary>
    static List<Customer> Fight(GameDriver game)
    {
        // CurLevelInfo must be set as well as the state, because the code below subscribes on
        // BattleMgr.Instance; 10f is the limit handed to RunUntil.
        game.RunUntil(() => game.State is BattleState && BattleMgr.Instance.CurLevelInfo != null, 10f);
        List<Customer> customers = new List<Customer>();
        // Subscribed before any time runs, so every customer of this battle lands in the list in
        // arrival order; after a restart the manager is a new instance and Fight must be called
        // again.
        BattleMgr.Instance.OnAddCustomer += customers.Add;
        game.Run(2f);
        game.Send("ready2Go");
        game.Run(1f);
        // Clicks through at most 10 guide dialogues, 0.5 s apart; with no guide open the loop body
        // never runs.
        for (int i = 0; i < 10 && App.Game.GUIFrameMgr.IsActive(GUIFrameID.NBGuideFrame); i++)
        {
            game.Send("OnNBGDialogueClick");
            game.Run(0.5f);
        }
        Assert.True(BattleMgr.Instance.IsFighting());
        return customers;
    }

    /// <summary>
    /// Cooks a dish as a player does: taps on its ingredients (the starter first), then drags the
    /// product from its equipment onto the equipment's first cup. Returns the finished dish.
    /// </summary>
    static DishComp Cook(GameDriver game, DishConfig dish)
    {
        // Steps with ingredient 0 have nothing to tap and are skipped; ordering by `order` puts
        // the starter first.
        foreach (DishConfig.ProductionStep step in dish.steps.Where(s => s.ingredientID != 0).OrderBy(s => s.order))
        {
            game.Tap(game.Find(App.Game.GDHolder.GetIngredientConfig(step.ingredientID).name));
            game.Run(0.2f);
        }
        // Single requires exactly one equipment to hold a product in progress, so this helper
        // cooks one dish at a time.
        SemiComp semi = BattleMgr.Instance.CurLevelInfo.Equipments.Select(e => e.Comp.GetComponentInChildren<SemiComp>()).Single(c => c != null);
        // The cup path is built from the equipment's config id: an id of 3 gives
        // "Background/OperationArea/Equipment_3/lv1/Outputs/slot1/Dish Container 1".
        game.Drag(semi.gameObject, game.Find("Background/OperationArea/Equipment_" + semi.Owner.Owner.Config.id + "/lv1/Outputs/slot1/Dish Container 1"));
        game.Run(0.2f);
        // Single throws if an unserved dish of the same type is still out, e.g. one cooked earlier
        // and not yet handed over.
        return HostInput.SceneRoots().Select(go => GameDriver.Comp<DishComp>(go))
            .Single(c => c != null && c.gameObject.activeSelf && c.Owner.Type == dish.id && !c.Owner.IsServed);
    }

    /// <summary>
    /// One CustomerComp per customer is expected among the scene roots; zero or several throw.
    /// </summary>
    static CustomerComp Body(Customer customer) => HostInput.SceneRoots().Select(go => GameDriver.Comp<CustomerComp>(go))
        .Single(c => c != null && c.Owner == customer);

    static GameObject Bubble(Customer customer) => Body(customer).GetComponentInChildren<BubbleFrameWrapper>().gameObject;

    /// <summary>Cooks each dish the customer wants and drags it onto the customer's bubble, or the customer itself.</summary>
    internal static void Serve(GameDriver game, Customer customer, bool onTheBody = false)
    {
        // Always serves the first wanted dish; the assert below ends the loop with a failure when
        // a drag does not remove exactly one wanted dish, instead of cooking forever.
        while (customer.dishesWanted.Count > 0)
        {
            int wanted = customer.dishesWanted.Count;
            game.Drag(Cook(game, customer.dishesWanted[0]).gameObject, onTheBody ? Body(customer).gameObject : Bubble(customer));
            Assert.Equal(wanted - 1, customer.dishesWanted.Count);
        }
    }

    static void ReturnToMain(GameDriver game)
    {
        game.Send("BtnReturnFromBattleMsg");
        // If the return brought up the unlock notification, it is closed and the return sent again
        // after 3 s of game time.
        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.UnlockNotification))
        {
            game.Send("BtnCloseMsg");
            game.Run(3f);
            game.Send("BtnReturnFromBattleMsg");
        }
        game.RunUntil(() => game.State is BuildState, 10f);
        game.Run(1f);
    }

    [Fact]
    public void ABusinessDayServesAPayingCustomerAngersAnotherAndShowsTheFigures()
    {
        GameDriver game = new GameDriver().NewGame();
        // Stamina, day and cash are taken before the day starts so the costs of starting can be
        // checked.
        int stamina = User.viewUser.stemina;
        int day = App.Game.World.Day;
        var cashAtStart = User.viewUser.myCompany.cash;
        game.Send("StartRunShopMsg");
        game.Send("BtnStartInstanceMsg");
        List<Customer> customers = Fight(game);
        // Starting costs one stamina and passes one day, while cash stays the same until someone
        // pays.
        Assert.Equal(stamina - 1, User.viewUser.stemina);
        Assert.Equal(day + 1, App.Game.World.Day);
        Assert.Equal(cashAtStart, User.viewUser.myCompany.cash);

        game.RunUntil(() => customers.Count > 0 && customers[0].CurState == Customer.Status.waiting, 20f);
        // A dish the customer did not order is refused and kept, until it is dragged into the trash.
        Customer customer = customers[0];
        // First picks whichever of the two dish configs the customer did not order; it throws if
        // the customer wanted both.
        DishConfig other = new[] { 52001, 52002 }.Select(App.Game.GDHolder.GetDishConfig).First(d => customer.dishesWanted.All(w => w.id != d.id));
        DishComp dish = Cook(game, other);
        game.Drag(dish.gameObject, Bubble(customer));
        game.Run(0.2f);
        Assert.Equal(Customer.Feedback.FAnim_Refuse, customer.CurFeedBack);
        // The toast is the localized text followed by the refused dish's name.
        Assert.Contains(App.StringResCtrl.GetMutiText("battle_text_7") + other.name, game.Labels("ToastUI(Clone)"));
        Assert.True(dish.gameObject.activeSelf && !dish.Owner.IsServed);
        // The cup is kept before the trash drag so it can be checked as freed afterwards.
        SceneSlot cup = dish.MySlot;
        game.Drag(dish.gameObject, game.Find("Background/OperationArea/TrashBin"));
        Assert.False(dish.gameObject.activeSelf);
        Assert.False(cup.bTaken);

        Serve(game, customer);
        Assert.Equal(Customer.Status.prepareToLeave, customer.CurState);
        LevelStatics statics = BattleState.Instance.MyStatics;
        // Pay for the one served customer is booked to company cash straight away, not at the end
        // of the day.
        int paid = statics.GetTotalPay();
        Assert.True(paid > 0);
        Assert.Equal(cashAtStart + paid, User.viewUser.myCompany.cash);

        // Up to 150 s for the day to end; every customer after the first goes unserved and must
        // leave angry.
        game.RunUntil(() => App.Game.GUIFrameMgr.IsActive(GUIFrameID.BattleResultFrame), 150f);
        Assert.True(customers.Count > 1);
        Assert.Equal(1, statics.GetCustomerServed());
        Assert.Equal(customers.Count - 1, statics.GetCustomerAngry());
        // Single requires exactly one history entry for this instance, holding the stars just
        // earned.
        Assert.Equal(BattleMgr.Instance.MyResult.Stars,
            BattleMgr.Instance.CurrentShop.instanceHistory.Single(h => h.instanceName == BattleMgr.Instance.CurInstance.name).stars);
        List<string> labels = game.Labels("BattleResultFrame(Clone)");
        Assert.Contains("获得收入：" + paid, labels);
        // The second figure shown is the one served customer minus the angry count.
        Assert.Contains("获得口碑：" + (1 - statics.GetCustomerAngry()), labels);

        ReturnToMain(game);
        Assert.Equal(cashAtStart + paid, User.viewUser.myCompany.cash);
        // The main screen shows the new cash wrapped in these tags.
        Assert.Contains("[i]" + User.viewUser.myCompany.cash + "[-]", game.Labels());
    }

    [Fact]
    public void ADishDroppedOnTheCustomerItselfIsGivenToThatCustomer()
    {
        GameDriver game = new GameDriver().NewGame(guide: false);
        game.Send("StartRunShopMsg");
        game.Send("BtnStartInstanceMsg");
        List<Customer> customers = Fight(game);
        game.RunUntil(() => customers.Count > 0 && customers[0].CurState == Customer.Status.waiting, 20f);
        Serve(game, customers[0], onTheBody: true);
        Assert.Equal(Customer.Status.prepareToLeave, customers[0].CurState);
    }

    [Fact]
    public void AQueueAddedWhenTheLineGrowsSharesTheWaitingCustomers()
    {
        GameDriver game = new GameDriver().NewGame(guide: false);
        game.Send("StartRunShopMsg");
        game.Send("BtnStartInstanceMsg");
        Fight(game);
        // The battle's own queues: the count of customers waiting in them.
        var queues = (List<BattleMgr.customerQueue>)typeof(BattleMgr).GetField("queues", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(BattleMgr.Instance);
        game.RunUntil(() => BattleMgr.Instance.ShouldShowAddQueueHint, 60f);
        // The count before the new queue is added, to show none are lost or added by the split.
        int waiting = queues.Sum(q => q.customers.Count);
        game.Send("ChangeQueueCountMsg");
        // Confirms the dialog through its handler rather than a click.
        GameDriver.Comp<CommonDialogWrapper>(game.Find("commonDlg(Clone)")).OnConfirm();
        Assert.Equal(2, queues.Count);
        Assert.Equal(waiting, queues.Sum(q => q.customers.Count));
        Assert.All(queues, q => Assert.NotEmpty(q.customers));
    }

    [Fact]
    public void WithoutStaminaTheBusinessDayDoesNotStart()
    {
        GameDriver game = new GameDriver().NewGame();
        // Stamina is forced to zero before the day is asked for.
        User.viewUser.stemina = 0;
        int day = App.Game.World.Day;
        game.Send("StartRunShopMsg");
        game.Send("BtnStartInstanceMsg");
        game.Run(2f);

        // The game stays on the main screen with the instance detail open and no day passed.
        Assert.IsType<BuildState>(game.State);
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.InstanceDetail));
        Assert.Equal(day, App.Game.World.Day);
    }

    [Fact]
    public void TheChallengeTheFirstDayOpensIsServedWonAndItsPointsWritten()
    {
        // The second day's guide holds the main screen until its start button: no guide here.
        GameDriver game = new GameDriver().NewGame(guide: false);
        game.Send("StartRunShopMsg");
        game.Send("BtnStartInstanceMsg");
        Fight(game);
        game.RunUntil(() => App.Game.GUIFrameMgr.IsActive(GUIFrameID.BattleResultFrame), 150f);
        ReturnToMain(game);
        PBViewShop shop = User.viewUser.myCompany.allShops[0];
        // Points are taken after the first day, so the difference below is the challenge's alone.
        var points = shop.pointsCurMonth;
        game.Send("BtnSingleAttackMsg");
        game.Send("BtnStartChallengeMsg");
        List<Customer> customers = Fight(game);
        Assert.Equal(BattleState.BattleType.BattleType_Challenge, BattleState.currentBattleType);
        // The challenge the first day opens is expected to be this instance.
        Assert.Equal(70001, BattleMgr.Instance.CurInstance.id);

        // Two rounds, each serving the earliest arrived customer that is waiting at that moment.
        for (int served = 0; served < 2; served++)
        {
            game.RunUntil(() => customers.Any(c => c.CurState == Customer.Status.waiting), 30f);
            Serve(game, customers.First(c => c.CurState == Customer.Status.waiting));
        }
        game.RunUntil(() => App.Game.GUIFrameMgr.IsActive(GUIFrameID.BattleResultFrame), 60f);

        Assert.Equal(BattleResult.FightResultType.win, BattleMgr.Instance.MyResult.ResultType);
        Assert.Equal(3, BattleMgr.Instance.MyResult.Stars);
        // The three stars are written to the shop's month as three points.
        Assert.Equal(points + 3, shop.pointsCurMonth);
        List<string> labels = game.Labels("BattleResultFrame(Clone)");
        Assert.Contains("评定点数：+3", labels);
        Assert.Contains(App.StringResCtrl.GetMutiText("十全十美"), labels);
    }

    [Fact]
    public void TheReplayOfTheLastDayBringsTheSameCustomersInTheSameOrder()
    {
        GameDriver game = new GameDriver().NewGame();
        game.Send("StartRunShopMsg");
        game.Send("BtnStartInstanceMsg");
        List<Customer> customers = Fight(game);
        game.RunUntil(() => App.Game.GUIFrameMgr.IsActive(GUIFrameID.BattleResultFrame), 150f);
        // Names in arrival order, compared as a sequence after the replay.
        List<string> first = customers.Select(c => c.Name).ToList();
        Assert.True(first.Count > 1);
        int day = App.Game.World.Day;

        // The replay starts a new Fight without a new day passing.
        game.Send("BtnReplay");
        Assert.True(BattleState.IsPlayingPlayBack);
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.BattleResultFrame));
        List<Customer> replayed = Fight(game);
        game.RunUntil(() => App.Game.GUIFrameMgr.IsActive(GUIFrameID.BattleResultFrame), 150f);

        Assert.Equal(first, replayed.Select(c => c.Name));
        Assert.Equal(day, App.Game.World.Day);
    }

    [Fact]
    public void ABattlePausesResumesAndRestarts()
    {
        GameDriver game = new GameDriver().NewGame();
        game.Send("StartRunShopMsg");
        game.Send("BtnStartInstanceMsg");
        Fight(game);

        // While paused, 2 s of game time must leave TimeLeft unchanged; after continuing, 2 s must
        // take 2 s off within 0.2 s.
        float timeLeft = BattleMgr.Instance.TimeLeft;
        game.Send("BtnPauseMsg");
        game.Run(2f);
        Assert.True(BattleState.Instance.IsPause());
        Assert.Equal(timeLeft, BattleMgr.Instance.TimeLeft);
        Assert.True(game.Find("BattleUIFrame(Clone)/menuDialogGroup").activeInHierarchy);

        game.Send("BtnContinueBattleMsg");
        game.Run(2f);
        Assert.False(BattleState.Instance.IsPause());
        Assert.InRange(BattleMgr.Instance.TimeLeft, timeLeft - 2.2f, timeLeft - 1.8f);

        // A restart plays the same day again, still as its business: the same instance and goal, no
        // second day passed, and the takings booked to the shop's month.
        BattleMgr before = BattleMgr.Instance;
        int day = App.Game.World.Day;
        string instance = before.CurInstance.name;
        game.Send("BtnRestartBattleMsg");
        List<Customer> customers = Fight(game);
        // A restart builds a new manager, which is why Fight is called again to subscribe to it.
        Assert.NotSame(before, BattleMgr.Instance);
        // The new clock starts at the instance's total time; the 3 s window covers the time Fight
        // runs.
        Assert.InRange(BattleMgr.Instance.TimeLeft, BattleMgr.Instance.CurInstance.totalTime - 3, BattleMgr.Instance.CurInstance.totalTime);
        Assert.Equal(instance, BattleMgr.Instance.CurInstance.name);
        Assert.Equal(day, App.Game.World.Day);
        // Income is taken before serving, so the difference is this one customer's pay.
        var income = BattleMgr.Instance.CurrentShop.thisMonthIncome;
        game.RunUntil(() => customers.Count > 0 && customers[0].CurState == Customer.Status.waiting, 20f);
        Serve(game, customers[0]);
        Assert.True(BattleState.Instance.MyStatics.GetTotalPay() > 0);
        Assert.Equal(income + BattleState.Instance.MyStatics.GetTotalPay(), BattleMgr.Instance.CurrentShop.thisMonthIncome);
    }

    [Fact]
    public void AnInstanceFromTheModeMenuQuitBeforeTheFightStartsGoesBackToItsBrowser()
    {
        GameDriver game = new GameDriver().NewGame();
        game.OpenInstanceEntrance();
        // The browser's first open selects the first chapter and its first instance by itself.
        game.Send("BtnInstanceActivityMsg");
        // The browser's own selection fills the grid without a chapter being chosen.
        Assert.Contains("Street Tea", game.Labels("InstancesBrowserFrame(Clone)/instanceGrid"));
        game.Send("BtnStartInstanceMsg");
        game.RunUntil(() => game.State is BattleState && BattleMgr.Instance.CurLevelInfo != null, 10f);
        game.Send("BtnQuitBattleMsg");
        // Quitting before ready2Go counts as giving up.
        Assert.Equal(BattleResult.FightResultType.giveup, BattleMgr.Instance.MyResult.ResultType);
        ReturnToMain(game);
        // Leaving the battle lands back in the browser it was started from, not on the plain main
        // screen.
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.InstanceBrowserFrame));
    }

    [Fact]
    public void TheInstanceKitchenListsTheShopsItemsAndOffersAnUpgrade()
    {
        GameDriver game = new GameDriver().NewGame();
        game.OpenInstanceEntrance();
        game.Send("BtnInstanceActivityMsg");
        game.Send("BtnViewInstanceKitchenMsg");

        List<string> labels = game.Labels("InstanceKitchenFrame(Clone)");
        Assert.Contains("Teapot", labels);
        Assert.Contains("Cup", labels);
        Assert.Contains("Milk Tea", labels);

        // Clicks the first kitchen item in the grid.
        game.Click("InstanceKitchenFrame(Clone)/kitchenItemGrid/kitchenItemPrefab(Clone)");
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.KitchenItemUpgradeFrame));
        labels = game.Labels("KitchenItemUpgradeFrame(Clone)");
        Assert.Contains("Cup", labels);
        Assert.Contains("LV1 -> 2", labels);
        Assert.Contains("花费: 200", labels);
        // The upgrade frame shows the level, cost and count change for that item.
        Assert.Contains("数量: 2 -> 3", labels);

        game.Send("BtnCloseKitchenItemUpgradeMsg");
        game.Send("BtnCloseInstanceKitchenMsg");
        // Closing both frames, upgrade first, leaves the browser open behind them.
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.InstanceKitchenFrame));
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.InstanceBrowserFrame));
    }
}
