using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    static DataSysUser User => App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

    /// <summary>Waits for the kitchen, then sends the start panel's "ready2Go" and clicks through a guide.</summary>
    static List<Customer> Fight(GameDriver game)
    {
        game.RunUntil(() => game.State is BattleState && BattleMgr.Instance.CurLevelInfo != null, 10f);
        List<Customer> customers = new List<Customer>();
        BattleMgr.Instance.OnAddCustomer += customers.Add;
        game.Run(2f);
        game.Send("ready2Go");
        game.Run(1f);
        for (int i = 0; i < 10 && App.Game.GUIFrameMgr.IsActive(GUIFrameID.NBGuideFrame); i++)
        {
            game.Send("OnNBGDialogueClick");
            game.Run(0.5f);
        }
        Assert.True(BattleMgr.Instance.IsFighting());
        return customers;
    }

    /// <summary>
    /// Cooks a dish through the calls the touch handlers make: a tap on the starter ingredient
    /// (IngredientComp.OnMouseUpAsButton), taps on the next ingredients (auto-add), then the drag of
    /// the semi-product onto a cup (BattleOperationMgr.DropObjectOn). Returns the finished dish.
    /// </summary>
    static Dish Cook(GameDriver game, DishConfig dish)
    {
        LevelInfo level = BattleMgr.Instance.CurLevelInfo;
        Equipment equipment = null;
        foreach (DishConfig.ProductionStep step in dish.steps.Where(s => s.ingredientID != 0).OrderBy(s => s.order))
        {
            IngredientComp ingredient = GameDriver.Comp<IngredientComp>(game.Find(App.Game.GDHolder.GetIngredientConfig(step.ingredientID).name));
            if (equipment == null)
            {
                equipment = level.FindIdleEquipment(ingredient.Owner.Config.starterEquipment);
                Assert.True(equipment.PutIngredientIntoSelf(ingredient));
            }
            else
            {
                Assert.Contains(level.Equipments, e => e.PutIngredientIntoSelf(ingredient));
            }
            ingredient.Owner.OnSuccessfullyUsed();
            game.Run(0.2f);
        }
        ContainerComp cup = GameDriver.Comp<ContainerComp>(game.Find("Background/OperationArea/Equipment_" + equipment.Config.id + "/lv1/Outputs/slot1/Dish Container 1"));
        Assert.True(equipment.TryFinishCurrentProduction(cup.MySlot));
        game.Run(0.2f);
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects()
            .Select(go => GameDriver.Comp<DishComp>(go)).Where(c => c != null && c.gameObject.activeSelf)
            .Select(c => c.Owner).Single(d => d.Type == dish.id && !d.IsServed);
    }

    static void Serve(GameDriver game, Customer customer)
    {
        while (customer.dishesWanted.Count > 0)
        {
            Assert.True(customer.FeedWithDish(Cook(game, customer.dishesWanted[0])));
        }
    }

    static void ReturnToMain(GameDriver game)
    {
        game.Send("BtnReturnFromBattleMsg");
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
        int stamina = User.viewUser.stemina;
        int day = App.Game.World.Day;
        var cashAtStart = User.viewUser.myCompany.cash;
        game.Send("StartRunShopMsg");
        game.Send("BtnStartInstanceMsg");
        List<Customer> customers = Fight(game);
        Assert.Equal(stamina - 1, User.viewUser.stemina);
        Assert.Equal(day + 1, App.Game.World.Day);
        Assert.Equal(cashAtStart, User.viewUser.myCompany.cash);

        game.RunUntil(() => customers.Count > 0 && customers[0].CurState == Customer.Status.waiting, 20f);
        Serve(game, customers[0]);
        Assert.Equal(Customer.Status.prepareToLeave, customers[0].CurState);
        LevelStatics statics = BattleState.Instance.MyStatics;
        int paid = statics.GetTotalPay();
        Assert.True(paid > 0);
        Assert.Equal(cashAtStart + paid, User.viewUser.myCompany.cash);

        game.RunUntil(() => App.Game.GUIFrameMgr.IsActive(GUIFrameID.BattleResultFrame), 150f);
        Assert.True(customers.Count > 1);
        Assert.Equal(1, statics.GetCustomerServed());
        Assert.Equal(customers.Count - 1, statics.GetCustomerAngry());
        Assert.Equal(BattleMgr.Instance.MyResult.Stars,
            BattleMgr.Instance.CurrentShop.instanceHistory.Single(h => h.instanceName == BattleMgr.Instance.CurInstance.name).stars);
        List<string> labels = game.Labels("BattleResultFrame(Clone)");
        Assert.Contains("获得收入：" + paid, labels);
        Assert.Contains("获得口碑：" + (1 - statics.GetCustomerAngry()), labels);

        ReturnToMain(game);
        Assert.Equal(cashAtStart + paid, User.viewUser.myCompany.cash);
        Assert.Contains("[i]" + User.viewUser.myCompany.cash + "[-]", game.Labels());
    }

    [Fact]
    public void WithoutStaminaTheBusinessDayDoesNotStart()
    {
        GameDriver game = new GameDriver().NewGame();
        User.viewUser.stemina = 0;
        int day = App.Game.World.Day;
        game.Send("StartRunShopMsg");
        game.Send("BtnStartInstanceMsg");
        game.Run(2f);

        Assert.IsType<BuildState>(game.State);
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.InstanceDetail));
        Assert.Equal(day, App.Game.World.Day);
    }

    [Fact]
    public void ServingADishTheCustomerDidNotOrderIsRefusedAndTheDishKept()
    {
        GameDriver game = new GameDriver().NewGame();
        game.OpenInstanceEntrance();
        game.Send("BtnInstanceActivityMsg");
        game.Send("BtnSelectChapterMsg", 1);
        game.Send("BtnStartInstanceMsg");
        List<Customer> customers = Fight(game);
        game.RunUntil(() => customers.Count > 0 && customers[0].CurState == Customer.Status.waiting, 20f);
        Customer customer = customers[0];
        Assert.Equal(new[] { 52001 }, customer.dishesWanted.Select(d => d.id));
        DishConfig other = App.Game.GDHolder.GetDishConfig(52002);
        int wanted = customer.dishesWanted.Count;

        Dish dish = Cook(game, other);
        Assert.False(customer.FeedWithDish(dish));
        game.Run(0.2f);

        Assert.Equal(Customer.Status.waiting, customer.CurState);
        Assert.Equal(wanted, customer.dishesWanted.Count);
        Assert.True(dish.CanBeServed && !dish.IsServed);
        Assert.Equal(Customer.Feedback.FAnim_Refuse, customer.CurFeedBack);
        Assert.Contains(App.StringResCtrl.GetMutiText("battle_text_7") + other.name, game.Labels("ToastUI(Clone)"));
        Assert.Equal(0, BattleState.Instance.MyStatics.GetTotalPay());
    }

    [Fact]
    public void AChallengeFromTheInstanceBrowserEndsWithItsGoalJudgedAndPointsWritten()
    {
        GameDriver game = new GameDriver().NewGame();
        PBViewShop shop = User.viewUser.myCompany.allShops[0];
        var points = shop.pointsCurMonth;
        game.OpenInstanceEntrance();
        game.Send("BtnInstanceActivityMsg");
        game.Send("BtnSelectChapterMsg", 1);
        Assert.Equal(910101, InstancesBrowserFrame.Instance.SelectedInstanceID);
        game.Send("BtnStartInstanceMsg");
        List<Customer> customers = Fight(game);
        Assert.Equal(BattleState.BattleType.BattleType_Challenge, BattleState.currentBattleType);
        Assert.Equal(910101, BattleMgr.Instance.CurInstance.id);

        for (int served = 0; served < 3; served++)
        {
            game.RunUntil(() => customers.Any(c => c.CurState == Customer.Status.waiting), 30f);
            Serve(game, customers.First(c => c.CurState == Customer.Status.waiting));
        }
        game.RunUntil(() => App.Game.GUIFrameMgr.IsActive(GUIFrameID.BattleResultFrame), 5f);

        Assert.Equal(new[] { "Anna", "Ben", "Clara" }, customers.Select(c => c.Name));
        Assert.Equal(BattleResult.FightResultType.win, BattleMgr.Instance.MyResult.ResultType);
        Assert.Equal(1, BattleMgr.Instance.MyResult.Stars);
        Assert.Equal(points + 3, shop.pointsCurMonth);
        List<string> labels = game.Labels("BattleResultFrame(Clone)");
        Assert.Contains("评定点数：+3", labels);
        Assert.Contains(App.StringResCtrl.GetMutiText("捉襟见肘"), labels);

        // Back from the challenge, the browser it was chosen in opens again.
        ReturnToMain(game);
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.InstanceBrowserFrame));
    }

    [Fact]
    public void TheReplayOfTheLastDayBringsTheSameCustomersInTheSameOrder()
    {
        GameDriver game = new GameDriver().NewGame();
        game.Send("StartRunShopMsg");
        game.Send("BtnStartInstanceMsg");
        List<Customer> customers = Fight(game);
        game.RunUntil(() => App.Game.GUIFrameMgr.IsActive(GUIFrameID.BattleResultFrame), 150f);
        List<string> first = customers.Select(c => c.Name).ToList();
        Assert.True(first.Count > 1);
        int day = App.Game.World.Day;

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

        // A restart plays the same day again: the same instance and goal, no second day passed.
        BattleMgr before = BattleMgr.Instance;
        int day = App.Game.World.Day;
        string instance = before.CurInstance.name;
        game.Send("BtnRestartBattleMsg");
        Fight(game);
        Assert.NotSame(before, BattleMgr.Instance);
        Assert.InRange(BattleMgr.Instance.TimeLeft, BattleMgr.Instance.CurInstance.totalTime - 3, BattleMgr.Instance.CurInstance.totalTime);
        Assert.Equal(instance, BattleMgr.Instance.CurInstance.name);
        Assert.Equal(day, App.Game.World.Day);
    }

    [Fact]
    public void QuittingBeforeTheFightStartsEndsTheDayBackOnTheMainScreen()
    {
        GameDriver game = new GameDriver().NewGame();
        game.Send("StartRunShopMsg");
        game.Send("BtnStartInstanceMsg");
        game.RunUntil(() => game.State is BattleState && BattleMgr.Instance.CurLevelInfo != null, 10f);
        game.Send("BtnQuitBattleMsg");
        Assert.Equal(BattleResult.FightResultType.giveup, BattleMgr.Instance.MyResult.ResultType);
        ReturnToMain(game);
    }

    [Fact]
    public void TheInstanceKitchenListsTheShopsItemsAndOffersAnUpgrade()
    {
        GameDriver game = new GameDriver().NewGame();
        game.OpenInstanceEntrance();
        game.Send("BtnInstanceActivityMsg");
        game.Send("BtnSelectChapterMsg", 1);
        game.Send("BtnViewInstanceKitchenMsg");

        List<string> labels = game.Labels("InstanceKitchenFrame(Clone)");
        Assert.Contains("Teapot", labels);
        Assert.Contains("Cup", labels);
        Assert.Contains("Milk Tea", labels);

        game.Click("InstanceKitchenFrame(Clone)/kitchenItemGrid/kitchenItemPrefab(Clone)");
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.KitchenItemUpgradeFrame));
        labels = game.Labels("KitchenItemUpgradeFrame(Clone)");
        Assert.Contains("Cup", labels);
        Assert.Contains("LV1 -> 2", labels);
        Assert.Contains("花费: 200", labels);
        Assert.Contains("数量: 2 -> 3", labels);

        game.Send("BtnCloseKitchenItemUpgradeMsg");
        game.Send("BtnCloseInstanceKitchenMsg");
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.InstanceKitchenFrame));
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.InstanceBrowserFrame));
    }
}
