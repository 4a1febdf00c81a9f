/*
 * Checks the main screen of a new game and the screens it opens: offering and accepting wishes,
 * ending the month by hand once stamina is spent, the instance entrance and browser, the bag, the
 * encyclopedia's tabs and details, and the player's profile. Each test starts its own game through
 * GameDriver, reading the user data and frame states through two short helpers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The main screen of a new game, the instance browser, the encyclopedia and the player's profile.
/// </summary>
public class MainScreenTests
{
    /// <summary>
    /// Looked up on each use, because every driver builds a new game.
    /// </summary>
    static DataSysUser User => App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
    static bool Active(int frameId) => App.Game.GUIFrameMgr.IsActive(frameId);

    [Fact]
    public void TheMainScreenShowsTheShopAndPlayerAndANewDayOffersWishesToTake()
    {
        // A new day offers wishes about every other time (the game's dice), so new games with other
        // seeds are started until one does.
        GameDriver game = null;
        // Tries seeds 1 to 12 and stops at the first game whose new day offered any wish.
        for (int i = 0; i < 12 && (game == null || MainUIFrame.Instance.wishes2Choose.Count == 0); i++)
        {
            game = new GameDriver(seed: i + 1).NewGame();
            game.Run(0.2f);
        }

        var labels = game.Labels("MainUIFrame(Clone)");
        // The shop name, the first day's date and the starting cash of 1000 are among the main
        // screen's labels.
        Assert.Contains("街区1  奶茶店", labels);
        Assert.Contains("第1年 1月1日", labels);
        Assert.Contains("[i]1000[-]", labels);
        // The unlock table opens the cafe, city, phone and encyclopedia on day 1.
        foreach (string button in new[] { "cafeBtnGo", "cityBtnGo", "phoneBtnGo", "pediaBtnGo" })
            Assert.True(game.Find("MainUIFrame(Clone)/" + button).activeInHierarchy);
        // The next-month buttons stay hidden while stamina remains.
        Assert.False(game.Find("MainUIFrame(Clone)/nextMonthBtnGroup").activeSelf);

        // Days pass until a money wish is offered beside another: its text names its target.
        for (int i = 0; i < 200 && (MainUIFrame.Instance.wishes2Choose.Count < 2 || !MainUIFrame.Instance.wishes2Choose.Any(w => w.category == RoleWishCategory.money)); i++)
            MainUIFrame.Instance.OnNewDay();
        int index = MainUIFrame.Instance.wishes2Choose.FindIndex(w => w.category == RoleWishCategory.money);
        RoleWishConfig offered = MainUIFrame.Instance.wishes2Choose[index];
        Transform wishGrid = game.Find("MainUIFrame(Clone)/wishGroup/wishGrid").transform;
        Assert.Equal(MainUIFrame.Instance.wishes2Choose.Count, wishGrid.childCount);
        // Each offered wish has a place of its own in the grid.
        Assert.Equal(wishGrid.childCount, wishGrid.Cast<Transform>().Select(t => t.localPosition).Distinct().Count());
        // The wish's index in the offer list travels as the message's int.
        game.Send("ClickWishItemMsg", index);
        Assert.True(Active(GUIFrameID.RoleWishDetail));
        Assert.Contains("心愿: " + offered.name, game.Labels("RoleWishFrame(Clone)"));
        // A money wish's text uses param1 as its coin target.
        Assert.Contains("[333333]Earn " + offered.param1 + " coins.[-]", game.Labels("RoleWishFrame(Clone)"));
        // The wish detail hides the main screen's buttons, not the main screen.
        Assert.True(MainUIFrame.Instance.root.activeInHierarchy);
        game.Send("BtnAcceptWishMsg");
        // Accepting stores the wish as the player's only one, clears the offers and hides the wish
        // group.
        Assert.Equal(offered.id, User.viewUser.wishes.Single().cfg.id);
        Assert.Empty(MainUIFrame.Instance.wishes2Choose);
        Assert.False(game.Find("MainUIFrame(Clone)/wishGroup").activeSelf);
        game.Send("ClickCurWishMsg", 0);
        // The current wish shows its progress, 0 of param1 coins.
        Assert.Contains("[333333]Earn " + offered.param1 + " coins.   0/" + offered.param1 + "[-]", game.Labels("RoleWishFrame(Clone)"));
    }

    [Fact]
    public void TheMonthEndsByHandOnlyOnceTheStaminaIsUsedUp()
    {
        GameDriver game = new GameDriver().NewGame();
        // With stamina left, the month does not end: a toast shows, and the main screen stays open
        // with no month report.
        game.Send("NextMonthMsg");
        game.Run(0.2f);
        Assert.Contains("还有行动力没用完呢", game.Labels("ToastUI(Clone)"));
        Assert.False(Active(GUIFrameID.MonthReportFrame));
        Assert.True(Active(GUIFrameID.MainUIFrame));

        // Spent as the day's business and city visits spend it; the main screen opened again
        // shows the next-month button, which ends the month.
        User.CostStemina(User.viewUser.stemina);
        game.Send("ShowPediaMsg");
        game.Send("BtnClosePediaMsg");
        Assert.True(game.Find("MainUIFrame(Clone)/nextMonthBtnGroup").activeSelf);
        game.Send("NextMonthMsg");
        // The month report takes the main screen's place.
        Assert.True(Active(GUIFrameID.MonthReportFrame));
        Assert.False(Active(GUIFrameID.MainUIFrame));
    }

    [Fact]
    public void TheBrowserClosesToTheEntranceAndTheEntranceToTheMainScreenAndNoStaminaStartsNothing()
    {
        GameDriver game = new GameDriver().NewGame();
        // The entrance replaces the main screen.
        game.OpenInstanceEntrance();
        Assert.False(Active(GUIFrameID.MainUIFrame));
        // The additional instances answer with the not-yet-open toast.
        game.Send("BtnInstanceAdditionalMsg");
        game.Run(0.2f);
        Assert.Contains("暂未开放", game.Labels("ToastUI(Clone)"));
        game.Send("BtnInstanceActivityMsg");
        // The instance ID is sent as the message's int.
        game.Send("BtnSelectInstanceMsg", 910101);

        // With no stamina, the start message changes nothing: 1.5 s later the state is still
        // BuildState and the browser is still open.
        User.CostStemina(User.viewUser.stemina);
        game.Send("BtnStartInstanceMsg");
        game.Run(1.5f);
        Assert.IsType<BuildState>(game.State);
        Assert.True(Active(GUIFrameID.InstanceBrowserFrame));

        // Closing the browser returns to the entrance and clears the selected instance; closing
        // the entrance returns to the main screen.
        game.Send("BtnCloseChaptersMsg");
        Assert.True(Active(GUIFrameID.InstanceEntranceFrame));
        Assert.Null(InstancesBrowserFrame.Instance.SelectedInstanceConfig);
        game.Send("BtnCloseInstanceEntranceMsg");
        Assert.True(Active(GUIFrameID.MainUIFrame));
    }

    [Fact]
    public void ThePlayersOwnBagOpensFromTheMainScreenAndClosesBackToIt()
    {
        GameDriver game = new GameDriver().NewGame();
        // Item 201 is put in the bag with a count of 2, which the grid shows as its name and X2.
        User.viewUser.myCharacter.itemsInBag[201] = 2;
        game.Send("CheckBagMsg");
        Assert.False(Active(GUIFrameID.MainUIFrame));
        Assert.Equal(new[] { "Flowers", "X2" }, game.Labels("BagFrame(Clone)/itemsGrid"));
        game.Send("CloseBagMsg");
        Assert.False(Active(GUIFrameID.BagFrame));
        Assert.True(Active(GUIFrameID.MainUIFrame));
    }

    [Fact]
    public void TheEncyclopediaListsIngredientsSkillsAndDishesAndOpensTheirDetails()
    {
        GameDriver game = new GameDriver().NewGame();
        game.Send("ShowPediaMsg");
        game.Run(0.2f);
        // The encyclopedia opens on the ingredients page.
        Assert.Contains("Black Tea Leaves", game.Labels("PediaFrame(Clone)/page0"));

        game.Click("PediaFrame(Clone)/tab1");
        Assert.Contains("Black Tea lv.1", game.Labels("PediaFrame(Clone)/page1"));
        Assert.False(game.Find("PediaFrame(Clone)/page0").activeSelf);
        // Clicking the first skill opens its detail, which reads from the static skillCfg holding
        // the clicked skill.
        game.Click("PediaFrame(Clone)/page1/scrollView/skillsGrid/skillPrefab(Clone)");
        Assert.True(Active(GUIFrameID.ShopCheckSkillDetail));
        Assert.Contains(CheckSkillDetailFrame.skillCfg.name + " LV." + CheckSkillDetailFrame.skillCfg.level, game.Labels("CheckSkillDetailFrame(Clone)"));
        game.Send("BtnCloseCheckSkillDetailMsg");

        game.Click("PediaFrame(Clone)/tab2");
        // The first dish opens its detail, titled from the static dishCfg.
        game.Click("PediaFrame(Clone)/page2/scrollView/dishGrid/dishPrefab(Clone)");
        Assert.Contains(CheckDishDetailFrame.dishCfg.name + " 详情", game.Labels("CheckDishDetailFrame(Clone)"));

        // One tab is on at a time: the first one clicked again shows its page, and stays on when
        // clicked once more.
        game.Click("PediaFrame(Clone)/tab0");
        Assert.True(game.Find("PediaFrame(Clone)/page0").activeSelf);
        Assert.False(game.Find("PediaFrame(Clone)/page2").activeSelf);
        game.Click("PediaFrame(Clone)/tab0");
        Assert.True(GameDriver.Comp<UIToggle>(game.Find("PediaFrame(Clone)/tab0")).value);
        Assert.False(GameDriver.Comp<UIToggle>(game.Find("PediaFrame(Clone)/tab2")).value);

        game.Send("BtnClosePediaMsg");
        Assert.True(Active(GUIFrameID.MainUIFrame));
    }

    [Fact]
    public void TheProfileShowsTheLifeGoalTheSkillsWithTheirDishesTheBagAndTheFriends()
    {
        // Role creation is driven by hand in place of NewGame, so that command 2 is sent before
        // the role is decided.
        GameDriver game = new GameDriver();
        game.Send("StartGameSlotMsg", 1);
        game.Send("DatingDoCmdMsg", 2);
        game.Send("BtnDecidePlayerRoleMsg");
        game.RunUntil(() => game.State is BuildState, 10f);
        Sandbox.Character role = User.viewUser.myCharacter;

        game.Send("PlayerRoleDetailMsg");
        game.Run(0.2f);
        var info = game.Labels("PlayerCharacterFrame(Clone)/page0");
        // The first page shows the role's full name and its motto line.
        Assert.Contains(role.GetFullName(), info);
        Assert.Contains("[333333]人生格言：美食才是我的追求[-]", info);

        game.Click("PlayerCharacterFrame(Clone)/tab1");
        var skills = game.Labels("PlayerCharacterFrame(Clone)/page1/skillGrid");
        // Every skill the role owns is listed under the name from its config.
        foreach (int id in role.skills)
            Assert.Contains(App.Game.GDHolder.GetSkillConfig(id).name, skills);
        // Selecting the Black Tea skill item lists the dishes that skill makes.
        game.Click("PlayerCharacterFrame(Clone)/page1/skillGrid/skillItem Black Tea");
        Assert.Contains("Iced Black Tea", game.Labels("PlayerCharacterFrame(Clone)/page1/dishBySkillGrid"));

        game.Click("PlayerCharacterFrame(Clone)/tab2");
        // The bag and friends pages hold one child per item and per friend.
        Assert.Equal(role.itemsInBag.Count, game.Find("PlayerCharacterFrame(Clone)/page2/scrollView/bagItemsGrid").transform.childCount);
        game.Click("PlayerCharacterFrame(Clone)/tab3");
        Assert.Equal(role.friends.Count, game.Find("PlayerCharacterFrame(Clone)/page3/friends").transform.childCount);
        // The friends list is not empty, so the count check above means something.
        Assert.NotEmpty(role.friends);

        // Closing the profile returns to the main screen.
        game.Send("ClosePlayerCharacterMsg");
        Assert.True(Active(GUIFrameID.MainUIFrame));
    }
}
