/*
 * Plays whole games through a GameDriver and checks the outcome. Each test starts a new game,
 * sends UI messages by name, advances the game with Run and RunUntil, and then reads world state
 * from App.Game and the labels of the open frames. BusinessDay takes the main screen through one
 * day's run and back again. OpenBlock, Visit and Talk, chained in VisitAndTalk, leave the player
 * facing a resident with that resident's command list open. State lives in App.Game and in statics
 * such as CityBlockFrame.blockToShowDetail, MainUIFrame.Instance and QueryFrame.answers, so each
 * test builds its own game before reading them. Messages act on whichever frame is open, so their
 * order matters.
 */
using System.Collections.Generic;
using System.Linq;
using Sandbox;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// Looked up again on every read, so after a new game it returns that game's user data; the
    /// as-cast yields null if the system registered under DataSysID.User is not a DataSysUser.
    /// </summary>
    static DataSysUser User => App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

    // A new game with the new-player guide switched off on the role screen (the guide holds back greetings).
    static GameDriver NewGameWithoutGuide() => new GameDriver().NewGame(guide: false);

    // One business day from the main screen: the day's run starts, plays to its result and returns to
    // the main screen; the day's world events are clicked through and their lines returned.
    static List<string> BusinessDay(GameDriver game)
    {
        // The run is opened and then started, and "ready2Go" is sent only once the battle frame is
        // active; RunUntil is given 10 for this wait.
        game.Send("StartRunShopMsg");
        game.Send("BtnStartInstanceMsg");
        game.RunUntil(() => App.Game.GUIFrameMgr.IsActive(GUIFrameID.BattleUIFrame), 10f);
        game.Send("ready2Go");
        // The day itself gets a limit of 200, far above the other waits, because the whole run
        // plays out before the result frame opens.
        game.RunUntil(() => App.Game.GUIFrameMgr.IsActive(GUIFrameID.BattleResultFrame), 200f);
        // The return message is repeated half a unit apart for as long as the state is still
        // BattleState, so the loop stops once the state changes; the bound of 20 keeps it from
        // looping forever if the state never changes.
        for (int i = 0; i < 20 && game.State is BattleState; i++)
        {
            game.Send("BtnReturnFromBattleMsg");
            game.Run(0.5f);
        }
        // Reaching BuildState alone is not enough, because the main frame must also be active; the
        // extra second gives the day's world event frame time to open before the loop below checks
        // for it.
        game.RunUntil(() => game.State is BuildState && App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame), 10f);
        game.Run(1f);
        List<string> shown = new List<string>();
        // Each frame's labels are read before its speed-up click, so every event's lines are
        // collected in order; at most 20 clicks are sent, and the list stays empty if no event
        // frame opens.
        for (int i = 0; i < 20 && App.Game.GUIFrameMgr.IsActive(GUIFrameID.WorldEventFrame); i++)
        {
            shown.AddRange(game.Labels("WorldEventFrame(Clone)"));
            game.Send("EvtSpeedUpDialogMsg");
        }
        return shown;
    }

    // The main screen's city button, then the block list's jump when the block is another one.
    static void OpenBlock(GameDriver game, int blockId)
    {
        game.Send("BtnCitysMsg");
        game.Run(3);
        // After the city button, the static blockToShowDetail holds whichever block the frame
        // opened on, so the jump is sent only when that block differs from blockId; either way the
        // helper fails the test unless the state ends in ViewOtherState.
        if (CityBlockFrame.blockToShowDetail.blockID != blockId)
        {
            game.Send("Go2CityBlock", blockId);
            game.Run(3);
        }
        Assert.IsType<ViewOtherState>(game.State);
    }

    // Selects a building of the shown block and visits it; the NPC scene, if any, is clicked through.
    static void Visit(GameDriver game, int buildingIndex)
    {
        // buildingIndex is a position in the shown block's buildings list. Callers pass a building
        // ID or a FindIndex result here, so the two are taken to line up.
        game.Send("SelectBuildingMsg", buildingIndex);
        game.Send("BtnGotoBuildingMsg");
        // Speed-up clicks are sent only until the role list is active in the hierarchy, up to 10
        // of them, so a building that has no scene gets none.
        for (int i = 0; i < 10 && !game.Find("DatingAtBuildingFrame(Clone)/roleListGroup").activeInHierarchy; i++)
            game.Send("SpeedUpDialogMsg");
    }

    // Clicks the NPC in the building's list (items share one name), which opens the command list on them.
    static void Talk(GameDriver game, Sandbox.Character npc)
    {
        // Items are matched by their charInfo reference rather than by name, because every item
        // has the same name; if nothing matches, no click happens, and the single Step that
        // follows lets a click take effect.
        foreach (UnityEngine.Transform t in game.Find("DatingAtBuildingFrame(Clone)/roleListGroup/roleListGrid").transform)
            if (GameDriver.Comp<CityBlockNPCBasicInfoItem>(t.gameObject).charInfo == npc)
                UICamera.Click(t.gameObject);
        game.Run(GameDriver.Step);
    }

    /// <summary>
    /// Works from the NPC's current location, so it must be called after any move of that NPC;
    /// returning the same NPC lets callers choose and visit in one expression.
    /// </summary>
    static Sandbox.Character VisitAndTalk(GameDriver game, Sandbox.Character npc)
    {
        OpenBlock(game, npc.currentLocation.blockID);
        Visit(game, npc.currentLocation.buildingID);
        Talk(game, npc);
        return npc;
    }

    /// <summary>
    /// The character count is checked against a range rather than an exact number; every non-player
    /// needs a home building ID above 0. One business day moves the date on by one day, takes the
    /// stamina from 30 to 29, and sets lastDate_day to 1.
    /// </summary>
    [Fact]
    public void ANewGameGeneratesTheCityAndABusinessDayPassesADay()
    {
        GameDriver game = NewGameWithoutGuide();
        World world = App.Game.World;
        Assert.Single(world.cityList);
        Assert.Equal(5, world.cityList[0].blockList.Count);
        Assert.InRange(world.characterList.Count, 190, 215);
        Assert.All(world.characterList.Where(c => !c.bPlayer), c => Assert.True(c.homeLocation.buildingID > 0, c.GetFullName() + " has no home"));
        Assert.Contains(world.cityList[0].blockList[0].buildings, b => b.name == "我的店铺");
        Assert.Equal(1, User.viewUser.myCharacter.currentLocation.blockID);
        Assert.Equal("第1年 1月1日", world.GetDateTimeString());

        BusinessDay(game);
        Assert.Equal("第1年 1月2日", world.GetDateTimeString());
        Assert.Contains("第1年 1月2日", game.Labels("MainUIFrame(Clone)"));
        Assert.Equal(29, User.viewUser.stemina);
        Assert.Equal(1, world.lastDate_day);
    }

    [Fact]
    public void TheCityShowsBlocksAndBuildingsAndClosesToTheMainScreen()
    {
        // Created with the default NewGame arguments; this test reads only the frames and the
        // statics, not greetings.
        GameDriver game = new GameDriver().NewGame();
        OpenBlock(game, 1);
        Assert.Contains("街区1", game.Labels("CityBlockFrame(Clone)"));
        UnityEngine.Transform map = game.Find("cityMap").transform;
        // Only map children whose names start with "tile " or "road " are counted, so each
        // building in the list, roads included, must have exactly one such child and any other
        // children are ignored.
        Assert.Equal(CityBlockFrame.blockToShowDetail.buildings.Count, Enumerable.Range(0, map.childCount)
            .Count(i => map.GetChild(i).name.StartsWith("tile ") || map.GetChild(i).name.StartsWith("road ")));
        Assert.Contains("我的店铺", game.Labels("cityMap"));

        OpenBlock(game, 2);
        Assert.Contains("街区2", game.Labels("CityBlockFrame(Clone)"));
        // The first building marked for player use is selected. The expected rent label comes from
        // User.GetNewShopRent, so the test follows whatever rent the user data reports, and the
        // owner is found through the building's owner ID.
        int idle = CityBlockFrame.blockToShowDetail.buildings.FindIndex(b => b.bIdleForPlayerUse);
        game.Send("SelectBuildingMsg", idle);
        Assert.Contains("旺铺招租，租金 " + User.GetNewShopRent() + "/月", game.Labels("CityBlockFrame(Clone)"));
        Assert.Contains(App.Game.World.GetCharacterByID(CityBlockFrame.blockToShowDetail.buildings[idle].owner).GetFullName(), game.Labels("CityBlockFrame(Clone)"));

        game.Send("CloseUIMsg");
        // Closing the block frame has to bring back both BuildState and the main frame.
        game.RunUntil(() => game.State is BuildState && App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame), 10f);
    }

    [Fact]
    public void SocialCommandsChangeTheRelationTheBagAndTheStaff()
    {
        GameDriver game = new GameDriver().NewGame();
        Sandbox.Character me = User.viewUser.myCharacter;
        // Residents are gathered across every block and resolved from IDs to characters, so the
        // picks below can come from any block.
        List<Sandbox.Character> residents = App.Game.World.cityList[0].blockList
            .SelectMany(b => b.residentList).Select(App.Game.World.GetCharacterByID).ToList();
        Sandbox.Character npc = VisitAndTalk(game, residents.First(c => c.itemsInBag.Count > 0));
        // One visit spends one stamina, from 30 down to 29.
        Assert.Equal(29, User.viewUser.stemina);
        Relation relation = App.Game.World.GetRelationOf2Char(me, npc);
        string cmdList = "DatingAtBuildingFrame(Clone)/commandGroup/cmdScrollView/cmdListGrid";
        Assert.Contains("要求礼物...", game.Labels(cmdList));

        int before = relation.relationship;
        game.Send("DatingDoCmdMsg", InteractCmd.chat);
        game.Send("SpeedUpDialogMsg");
        game.Send("ChatAnswerMsg", 1);
        game.Send("SpeedUpDialogMsg");
        // The expected tip is chosen from the sign of the actual change: +3 expects the increase
        // tip, -2 the decrease tip and 0 the no-change tip. The test therefore holds whatever the
        // answer does to the relationship.
        int change = relation.relationship - before;
        string tip = change > 0 ? "友好度增加了" : change < 0 ? "友好度降低了" : "友好度没有变化";
        Assert.Contains(game.Labels("DatingAtBuildingFrame(Clone)"), t => t.Contains(tip));

        game.Send("SpeedUpDialogMsg");
        // The item is the first key in the NPC's bag. Asking for it with the reject variant moves
        // it into the player's bag and lowers the relationship, and the later gift reuses this
        // same item.
        int item = npc.itemsInBag.Keys.First();
        before = relation.relationship;
        game.Send("DatingDoCmdMsg", InteractCmd.giveGift_reject);
        game.Send("BagClickItemMsg", item);
        game.Send("DoInteractCmdGetDataMsg");
        Assert.Contains(game.Labels("DatingAtBuildingFrame(Clone)"), t => t.Contains("Well... fine, take it."));
        Assert.True(me.itemsInBag.ContainsKey(item));
        Assert.False(npc.itemsInBag.ContainsKey(item));
        Assert.True(relation.relationship < before);
        // Gifts go once a day each way: the gift commands leave the list.
        game.Send("SpeedUpDialogMsg");
        Assert.Contains("聊天 （今天已经做过了）", game.Labels(cmdList));
        Assert.DoesNotContain("要求礼物...", game.Labels(cmdList));
        Assert.DoesNotContain("赠送礼物...", game.Labels(cmdList));

        // The command is sent as the raw number 20. Confirming the common dialog it opens,
        // followed by one Step, makes the NPC count as the player's employee.
        game.Send("DatingDoCmdMsg", 20);
        game.Find("commonDlg(Clone)").GetComponent<CommonDialogWrapper>().OnConfirm();
        game.Run(GameDriver.Step);
        Assert.True(User.IsPlayerEmployee(npc.characterID));

        game.Send("CloseUIMsg");
        // Any resident other than the first will do, wherever they are; VisitAndTalk moves the
        // player there.
        Sandbox.Character other = VisitAndTalk(game, residents.First(c => c != npc));
        relation = App.Game.World.GetRelationOf2Char(me, other);
        before = relation.relationship;
        // Confirmed with nothing chosen, the gift picker gives nothing, whatever was chosen before.
        game.Send("DatingDoCmdMsg", InteractCmd.giveGift);
        game.Send("DoInteractCmdGetDataMsg");
        Assert.True(me.itemsInBag.ContainsKey(item));
        // The same command with the item clicked this time does hand it over, and it raises the
        // relationship.
        game.Send("DatingDoCmdMsg", InteractCmd.giveGift);
        game.Send("BagClickItemMsg", item);
        game.Send("DoInteractCmdGetDataMsg");
        Assert.False(me.itemsInBag.ContainsKey(item));
        Assert.True(relation.relationship > before);
    }

    [Fact]
    public void TheNPCDetailShowsItsTabsLogAndBag()
    {
        GameDriver game = new GameDriver().NewGame();
        // The NPC must have both log lines and bag items, or the log and bag checks below would
        // have nothing to compare.
        Sandbox.Character npc = App.Game.World.cityList[0].blockList.SelectMany(b => b.residentList)
            .Select(App.Game.World.GetCharacterByID).First(c => c.log.Count > 0 && c.itemsInBag.Count > 0);
        VisitAndTalk(game, npc);
        game.Send("DatingCheckNPCDetailMsg");
        Assert.Contains(npc.GetFullName(), game.Labels("CityBlockNPCDetailFrame(Clone)/page0"));
        Assert.False(game.Find("CityBlockNPCDetailFrame(Clone)/page1").activeInHierarchy);
        game.Click("CityBlockNPCDetailFrame(Clone)/tab1");
        Assert.False(game.Find("CityBlockNPCDetailFrame(Clone)/page0").activeInHierarchy);
        // page1 stays hidden until tab1 is clicked, and clicking tab1 hides page0; the skill grid
        // holds exactly one child per skill.
        Assert.Equal(npc.skills.Count, game.Find("CityBlockNPCDetailFrame(Clone)/page1/skillGrid").transform.childCount);

        game.Send("ShowNPCLogMsg");
        // Assert.Equal compares the two sequences in order, so the log frame must list every log
        // line in the NPC's own order.
        Assert.Equal(npc.log, game.Labels("NPCLogFrame(Clone)/ListGrid"));
        game.Send("BtnCloseNPCLogMsg");
        game.Send("ShowNPCBagMsg");
        // The bag frame is owned by the NPC rather than the player, every item's configured name
        // is shown, and the empty-bag label is inactive.
        Assert.Same(npc, BagFrame.instance.bagOwner);
        Assert.All(npc.itemsInBag.Keys, id => Assert.Contains(App.Game.GDHolder.GetBagItemConfig(id).name, game.Labels("BagFrame(Clone)")));
        Assert.False(game.Find("BagFrame(Clone)/lb_emptyBag").activeSelf);
    }

    [Fact]
    public void ThePhoneListsFriendsChatsAndAsksOneOnADateOnceADay()
    {
        GameDriver game = new GameDriver().NewGame();
        Sandbox.Character friend = App.Game.World.GetCharacterByID(User.viewUser.childhoodFriendId);
        Relation relation = App.Game.World.GetRelationOf2Char(User.viewUser.myCharacter, friend);
        game.Send("CheckPhoneMsg");
        game.Click("PhoneFrame(Clone)/tab1");
        // The friends tab lists each friend with a line starting with their full name.
        Assert.Contains(game.Labels("PhoneFrame(Clone)/page1"), t => t.StartsWith(friend.GetFullName()));
        // The friend item is found by path, and the chat and date below are started by calling its
        // methods directly rather than by sending messages.
        FriendItem item = GameDriver.Comp<FriendItem>(game.Find("PhoneFrame(Clone)/page1/friendItemsGrid/friendItemPrefab(Clone)"));

        int before = relation.relationship;
        item.OnClickChat();
        game.Send("SpeedUpDialogMsg");
        game.Send("SpeedUpDialogMsg");
        game.Send("ChatAnswerMsg", 1);
        game.Send("SpeedUpDialogMsg");
        game.Send("SpeedUpDialogMsg");
        int change = relation.relationship - before;
        // The toast text is checked against the tip chosen from the sign of the change, as with
        // chats during a visit.
        Assert.Equal(change > 0 ? "友好度增加了" : change < 0 ? "友好度降低了" : "友好度没有变化",
            GameDriver.Comp<ToastView>(game.Find("ToastUI(Clone)")).MessageLabel.text);
        game.Send("PhoneCloseChatMsg");

        // The friend agrees nine times in ten (the game's dice): a fixed seed makes this one agree.
        UnityEngine.Random.InitState(1);
        item.OnClickDate();
        game.Send("SpeedUpDialogMsg");
        game.Send("SpeedUpDialogMsg");
        game.Send("ChatAnswerMsg", 1);
        // place is an index into city 0's second block, the first building there that is a dating
        // building. It is sent as the answer, and the friend's building ID must then equal it in
        // block ID 2.
        int place = App.Game.World.GetCityByID(0).blockList[1].buildings.FindIndex(b => CityBuilding.IsDatingBuilding(b.buildingType));
        game.Send("ChatAnswerMsg", place);
        game.Send("SpeedUpDialogMsg");
        game.Run(0.5f);
        Assert.Contains(game.Labels("PhoneFrame(Clone)/chatItemsGrid"), t => t.Contains("ok，不见不散"));
        Assert.Equal(2, friend.currentLocation.blockID);
        Assert.Equal(place, friend.currentLocation.buildingID);
        Assert.True(User.viewUser.bDatingWithSomeone);
        Assert.Equal(friend.characterID, User.viewUser.myCharacter.datingCharacterId);

        game.Send("PhoneCloseChatMsg");
        // A second date request on the same day is refused with a toast naming the day's date
        // through datingInfoStr.
        game.Send("PhoneOpenDateMsg");
        Assert.Equal("今天已和" + User.viewUser.datingInfoStr + "见面了", GameDriver.Comp<ToastView>(game.Find("ToastUI(Clone)")).MessageLabel.text);

        // The next day a chat after the date is only a chat, and a date in another block offers that block's places.
        App.Game.World.TimeElipse();
        item.OnClickChat();
        game.Send("SpeedUpDialogMsg");
        game.Send("SpeedUpDialogMsg");
        game.Send("ChatAnswerMsg", 1);
        for (int i = 0; i < 3; i++)
            game.Send("SpeedUpDialogMsg");
        game.Run(0.5f);
        // Neither the place line nor the agreement line may appear, and the dating flag is cleared
        // once the day has passed.
        Assert.DoesNotContain(game.Labels("PhoneFrame(Clone)/chatItemsGrid"), t => t.Contains("就去") || t.Contains("ok，不见不散"));
        Assert.False(User.viewUser.bDatingWithSomeone);
        game.Send("PhoneCloseChatMsg");
        // The seed is reset so the dice agree again. Answer 0 leads to the grid of the first
        // block's dating buildings, whose names must match that block's own in order.
        UnityEngine.Random.InitState(1);
        item.OnClickDate();
        game.Send("SpeedUpDialogMsg");
        game.Send("SpeedUpDialogMsg");
        game.Send("ChatAnswerMsg", 0);
        game.Run(GameDriver.Step);
        Assert.Equal(App.Game.World.GetCityByID(0).blockList[0].buildings.Where(b => CityBuilding.IsDatingBuilding(b.buildingType)).Select(b => b.name),
            game.Labels("PhoneFrame(Clone)/buildingsGroup/buildingsGrid"));
    }

    [Fact]
    public void AnAcceptedSkillWishIsDoneByLearningFromAFriendAndRewarded()
    {
        // The childhood friend (a friend, so he teaches) knows Fruit Tea and random skills: new games with
        // other seeds are started until he knows one the player does not start with.
        GameDriver game = null;
        Sandbox.Character friend = null;
        // The loop stops as soon as the friend knows a skill the player lacks, trying seeds 1 to
        // 12; if none of them does, the last game is kept and the pick of the skill below finds
        // nothing.
        for (int i = 0; i < 12 && (friend == null || friend.skills.All(User.viewUser.myCharacter.skills.Contains)); i++)
        {
            game = new GameDriver(seed: i + 1).NewGame();
            friend = App.Game.World.GetCharacterByID(User.viewUser.childhoodFriendId);
        }
        MainUIFrame main = MainUIFrame.Instance;
        // OnNewDay is called directly, up to 100 times, until the offered wishes include a skill
        // wish; that wish's index is then clicked.
        for (int i = 0; i < 100 && !main.wishes2Choose.Any(w => w.category == RoleWishCategory.skill); i++)
            main.OnNewDay();
        game.Send("ClickWishItemMsg", main.wishes2Choose.FindIndex(w => w.category == RoleWishCategory.skill));
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.RoleWishDetail));
        game.Send("BtnAcceptWishMsg");
        RoleWish wish = Assert.Single(User.viewUser.wishes);
        Assert.False(wish.bDone);

        VisitAndTalk(game, friend);
        // The first of the friend's skills that the player lacks; its ID is sent with
        // BagClickItemMsg, the same message used for picking items.
        int skill = friend.skills.First(s => !User.viewUser.myCharacter.skills.Contains(s));
        Assert.Contains("求教...", game.Labels("DatingAtBuildingFrame(Clone)/commandGroup/cmdScrollView/cmdListGrid"));
        game.Send("DatingDoCmdMsg", InteractCmd.learnSkill);
        string name = App.Game.GDHolder.GetSkillConfig(skill).name;
        Assert.Contains(name, game.Labels("InteractCmdGetDataFrame(Clone)/objectGrid"));
        game.Send("BagClickItemMsg", skill);
        Assert.Contains("想学习" + name + "么？", game.Labels("InteractCmdGetDataFrame(Clone)"));
        game.Send("DoInteractCmdGetDataMsg");
        // Learning the skill marks the accepted wish done at once, before it is handed in.
        Assert.Contains(skill, User.viewUser.myCharacter.skills);
        Assert.True(wish.bDone);

        game.Send("CloseUIMsg");
        // Two closes are needed to get from the learning picker back out to the main screen.
        game.Send("CloseUIMsg");
        game.RunUntil(() => game.State is BuildState && App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame), 10f);
        int mana = User.viewUser.mana;
        game.Send("ClickCurWishMsg", 0);
        game.Send("BtnDoneWishMsg");
        Assert.Empty(User.viewUser.wishes);
        // Handing in the done wish empties the wish list and adds the wish config's rewardCount1
        // to mana.
        Assert.Equal(mana + wish.cfg.rewardCount1, User.viewUser.mana);
    }

    [Fact]
    public void AShopOwnerGreetsThePlayerInASpeechPopup()
    {
        GameDriver game = NewGameWithoutGuide();
        OpenBlock(game, 1);
        // FindIndex picks the first ingredient shop of block 1. Shopping there opens the NPC
        // dialog, which a single speed-up closes.
        int shop = CityBlockFrame.blockToShowDetail.buildings.FindIndex(b => b.buildingType == CityBuildingType.ingredientShop);
        game.Send("SelectBuildingMsg", shop);
        game.Send("BtnShoppingMsg");
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.NPCDialogFrame));
        Assert.Contains(game.Labels("NPCDialogFrame(Clone)"), t => t.Contains("Welcome! Take a look around."));
        game.Send("EvtSpeedUpDialogMsg");
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.NPCDialogFrame));
    }

    [Fact]
    public void WithNoStaminaLeftAVisitIsRefusedWithANotice()
    {
        GameDriver game = new GameDriver().NewGame();
        OpenBlock(game, 1);
        // A flower bed's visit is headed by its name from the name table.
        int bed = CityBlockFrame.blockToShowDetail.buildings.FindIndex(b => !b.isRoad && b.buildingType == CityBuildingType.flower);
        Visit(game, bed);
        // The heading must contain the name and end with two spaces and the block label.
        Assert.Contains(game.Labels("DatingAtBuildingFrame(Clone)"), t => t.Contains("Flower") && t.EndsWith("  街区1"));
        game.Send("CloseUIMsg");
        // Each visit to building index 1 spends one stamina, so the loop runs until the month's
        // stamina reaches 0.
        while (User.viewUser.stemina > 0)
        {
            Visit(game, 1);
            game.Send("CloseUIMsg");
        }
        int shop = CityBlockFrame.blockToShowDetail.buildings.FindIndex(b => b.buildingType == CityBuildingType.ingredientShop);
        game.Send("SelectBuildingMsg", shop);
        game.Send("BtnGotoBuildingMsg");
        // With no stamina left, the visit is refused with a toast, the building frame stays
        // closed, and the stamina stays at 0 rather than going negative.
        Assert.Equal("本月的行动力已经不足！", GameDriver.Comp<ToastView>(game.Find("ToastUI(Clone)")).MessageLabel.text);
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.DatingAtBuildingFrame));
        Assert.Equal(0, User.viewUser.stemina);
    }

    [Fact]
    public void TheDaysWorldEventShowsOnTheMainScreen()
    {
        GameDriver game = NewGameWithoutGuide();
        // Two business days from day 1 lead to day 3, and the lines returned by the second day are
        // the ones checked.
        BusinessDay(game);
        List<string> shown = BusinessDay(game);
        Assert.Equal(3, App.Game.World.Day);
        // Month 1 day 3 is the "Lemon Craze" event of the data: popular ingredient 32002, told by scenario 3010.
        Assert.Contains(32002, App.Game.World.currentWorldEffect.popularIngredients);
        Assert.Contains("[333333]Everyone in town is crazy about Lemon this week![-]", shown);
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.WorldEventFrame));
    }

    [Fact]
    public void AMonthEndsWithTheCafeStarsAndTheMonthReportThatRefillsTheStamina()
    {
        GameDriver game = NewGameWithoutGuide();
        List<Sandbox.Character> residents = App.Game.World.cityList[0].blockList
            .SelectMany(b => b.residentList).Select(App.Game.World.GetCharacterByID).ToList();
        // Giver and taker are met in one building: the visit spends one of the month's 30 stamina.
        System.Func<Sandbox.Character, Sandbox.Character, bool> together = (a, b) => a != b
            && a.currentLocation.blockID == b.currentLocation.blockID && a.currentLocation.buildingID == b.currentLocation.buildingID;
        // The giver is chosen so that another resident stands in the same building; the taker can
        // then be talked to without a second visit.
        Sandbox.Character giver = VisitAndTalk(game, residents.First(c => c.itemsInBag.Count > 0 && residents.Any(o => together(c, o))));
        int item = giver.itemsInBag.Keys.First();
        game.Send("DatingDoCmdMsg", InteractCmd.giveGift_reject);
        game.Send("BagClickItemMsg", item);
        game.Send("DoInteractCmdGetDataMsg");
        // Goodbye (-1) goes back to the building's list of NPCs.
        game.Send("DatingDoCmdMsg", -1);
        Sandbox.Character taker = residents.First(c => together(c, giver));
        Talk(game, taker);
        game.Send("DatingDoCmdMsg", InteractCmd.giveGift);
        game.Send("BagClickItemMsg", item);
        game.Send("DoInteractCmdGetDataMsg");
        // A gift from the player uses one of the taker's gift times, and the later check shows the
        // count back at 5 in month 2: 5 - 1 = 4.
        Assert.Equal(4, taker.GetTimesLeftForPlayerGift());
        game.Send("CloseUIMsg");
        game.Send("CloseUIMsg");
        game.RunUntil(() => game.State is BuildState && App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame), 10f);

        // The other 29 stamina are 29 business days; day 30 brings the Food Association's cafe stars.
        while (User.viewUser.stemina > 0)
            BusinessDay(game);
        // Day 1 plus 29 business days gives day 30.
        Assert.Equal(30, App.Game.World.Day);
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.CafeStarResultFrame));
        Assert.Contains("[333333]The Food Association has rated the cafes this month.[-]", game.Labels("CafeStarResultFrame(Clone)"));
        game.Send("BtnCloseMsg");

        // Ended by hand, the month gives way to month 2: the report of month 1 gives the stamina back
        // once, and the NPCs take gifts again.
        game.Send("NextMonthMsg");
        // NextMonthMsg moves the date to month 2 day 1 and opens the report of month 1.
        Assert.Equal("第1年 2月1日", App.Game.World.GetDateTimeString());
        Assert.Contains("第1年1月", game.Labels("MonthReportFrame(Clone)"));
        game.Send("BtnCloseMsg");
        Assert.Equal(30, User.viewUser.stemina);
        Assert.Equal(5, taker.GetTimesLeftForPlayerGift());
        game.Send("ShowPediaMsg");
        game.Send("BtnClosePediaMsg");
        // Opening and closing the encyclopedia must lead back to the main frame without bringing
        // the month report back.
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame));
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.MonthReportFrame));
    }

    [Fact]
    public void TheEndOfDemoQuestionnaireIsAnsweredAndSubmitted()
    {
        // The demo ends on day 2 of month 2: business days up to it, closing the cafe stars of day 30
        // and the month report of month 2 day 1 on the way.
        GameDriver game = NewGameWithoutGuide();
        // The loop continues while the month is still 1 or the day is below 2. BtnCloseMsg is sent
        // after every day so that the cafe stars or the month report, whichever opened, is closed.
        while (App.Game.World.Month == 1 || App.Game.World.Day < 2)
        {
            BusinessDay(game);
            game.Send("BtnCloseMsg");
        }
        // Confirming the end notice in the common dialog, followed by one Step, opens the
        // questionnaire.
        Assert.Contains("[333333]您已经游玩了DEMO的所有内容。如果有任何意见建议，请通过QQ群[f56b0e]100000000[-]反馈[-]", game.Labels("commonDlg(Clone)"));
        game.Find("commonDlg(Clone)").GetComponent<CommonDialogWrapper>().OnConfirm();
        game.Run(GameDriver.Step);
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.QueryFrame));
        Assert.Contains("How do you like the game?", game.Labels("QueryFrame(Clone)"));

        // Submitting with no answer chosen shows a toast and keeps the first question; choosing
        // answer0 lets the next submit move on to the second question.
        game.Click("QueryFrame(Clone)/btnMsg");
        Assert.Equal("请点击选择答案", GameDriver.Comp<ToastView>(game.Find("ToastUI(Clone)")).MessageLabel.text);
        game.Click("QueryFrame(Clone)/answer0");
        game.Click("QueryFrame(Clone)/btnMsg");
        Assert.Contains("What should we add next?", game.Labels("QueryFrame(Clone)"));
        game.Click("QueryFrame(Clone)/answer2");
        // The game's submission is pointed at the local survey server through the environment
        // variable only inside this block, and the variable is cleared afterwards.
        using (SurveyServer server = new SurveyServer())
        {
            System.Environment.SetEnvironmentVariable("GAME_SURVEY_URL", server.Url);
            game.Click("QueryFrame(Clone)/btnMsg");
            // The chosen answer indexes are kept in the static QueryFrame.answers, in the order
            // the questions were answered.
            Assert.Equal(new[] { 0, 2 }, QueryFrame.answers);
            game.Find("commonDlg(Clone)").GetComponent<CommonDialogWrapper>().OnConfirm();
            // Confirming the send dialog returns the game to LoginState. RunUntil waits for that
            // and for exactly one received form, and the form's "list" field must carry the
            // answers as "[0,2]".
            game.RunUntil(() => game.State is LoginState && server.Forms.Count == 1, 10f);
            System.Environment.SetEnvironmentVariable("GAME_SURVEY_URL", null);
            Assert.Equal("[0,2]", server.Forms[0]["list"]);
        }
    }
}
