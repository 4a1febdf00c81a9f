using System.Linq;
using Sandbox;
using Xunit;

public class WorldTests
{
    static DataSysUser User => App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

    // The main screen's city button, then the block list's jump when the block is another one.
    static void OpenBlock(GameDriver game, int blockId)
    {
        game.Send("BtnCitysMsg");
        game.Run(3);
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
        game.Send("SelectBuildingMsg", buildingIndex);
        game.Send("BtnGotoBuildingMsg");
        for (int i = 0; i < 10 && !game.Find("DatingAtBuildingFrame(Clone)/roleListGroup").activeInHierarchy; i++)
            game.Send("SpeedUpDialogMsg");
    }

    // Clicks the NPC in the building's list (items share one name), which opens the command list on them.
    static void Talk(GameDriver game, Sandbox.Character npc)
    {
        foreach (UnityEngine.Transform t in game.Find("DatingAtBuildingFrame(Clone)/roleListGrid").transform)
            if (GameDriver.Comp<CityBlockNPCBasicInfoItem>(t.gameObject).charInfo == npc)
                UICamera.Click(t.gameObject);
        game.Run(GameDriver.Step);
    }

    static Sandbox.Character VisitAndTalk(GameDriver game, Sandbox.Character npc)
    {
        OpenBlock(game, npc.currentLocation.blockID);
        Visit(game, npc.currentLocation.buildingID);
        Talk(game, npc);
        return npc;
    }

    [Fact]
    public void ANewGameGeneratesTheCityAndABusinessDayPassesADay()
    {
        GameDriver game = new GameDriver().NewGame();
        World world = App.Game.World;
        Assert.Single(world.cityList);
        Assert.Equal(5, world.cityList[0].blockList.Count);
        Assert.InRange(world.characterList.Count, 190, 215);
        Assert.All(world.characterList.Where(c => !c.bPlayer), c => Assert.True(c.homeLocation.buildingID > 0, c.GetFullName() + " has no home"));
        Assert.Contains(world.cityList[0].blockList[0].buildings, b => b.name == "我的店铺");
        Assert.Equal(1, User.viewUser.myCharacter.currentLocation.blockID);
        Assert.Equal("第1年 1月1日", world.GetDateTimeString());

        game.Send("StartRunShopMsg");
        game.Send("BtnStartInstanceMsg");
        game.RunUntil(() => world.Day == 2, 10f);
        Assert.IsType<BattleState>(game.State);
        Assert.Equal("第1年 1月2日", world.GetDateTimeString());
        Assert.Equal(29, User.viewUser.stemina);
    }

    [Fact]
    public void TheCityShowsBlocksAndBuildingsAndClosesToTheMainScreen()
    {
        GameDriver game = new GameDriver().NewGame();
        OpenBlock(game, 1);
        Assert.Contains("街区1", game.Labels("CityBlockFrame(Clone)"));

        OpenBlock(game, 2);
        Assert.Contains("街区2", game.Labels("CityBlockFrame(Clone)"));
        int idle = CityBlockFrame.blockToShowDetail.buildings.FindIndex(b => b.bIdleForPlayerUse);
        game.Send("SelectBuildingMsg", idle);
        Assert.Contains("旺铺招租，租金 " + User.GetNewShopRent() + "/月", game.Labels("CityBlockFrame(Clone)"));
        Assert.Contains(App.Game.World.GetCharacterByID(CityBlockFrame.blockToShowDetail.buildings[idle].owner).GetFullName(), game.Labels("CityBlockFrame(Clone)"));

        game.Send("CloseUIMsg");
        game.RunUntil(() => game.State is BuildState && App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame), 10f);
    }

    [Fact]
    public void SocialCommandsChangeTheRelationTheBagAndTheStaff()
    {
        GameDriver game = new GameDriver().NewGame();
        Sandbox.Character me = User.viewUser.myCharacter;
        Sandbox.Character npc = VisitAndTalk(game, App.Game.World.cityList[0].blockList.SelectMany(b => b.residentList)
            .Select(App.Game.World.GetCharacterByID).First(c => c.itemsInBag.Count > 0));
        Assert.Equal(29, User.viewUser.stemina);
        Relation relation = App.Game.World.GetRelationOf2Char(me, npc);
        Assert.Contains("要求礼物...", game.Labels("DatingAtBuildingFrame(Clone)/cmdListGrid"));

        int before = relation.relationship;
        game.Send("DatingDoCmdMsg", InteractCmd.chat);
        game.Send("SpeedUpDialogMsg");
        game.Send("ChatAnswerMsg", 1);
        game.Send("SpeedUpDialogMsg");
        int change = relation.relationship - before;
        string tip = change > 0 ? "友好度增加了" : change < 0 ? "友好度降低了" : "友好度没有变化";
        Assert.Contains(game.Labels("DatingAtBuildingFrame(Clone)"), t => t.Contains(tip));

        game.Send("SpeedUpDialogMsg");
        int item = npc.itemsInBag.Keys.First();
        before = relation.relationship;
        game.Send("DatingDoCmdMsg", InteractCmd.giveGift_reject);
        game.Send("BagClickItemMsg", item);
        game.Send("DoInteractCmdGetDataMsg");
        Assert.True(me.itemsInBag.ContainsKey(item));
        Assert.False(npc.itemsInBag.ContainsKey(item));
        Assert.True(relation.relationship < before);

        game.Send("SpeedUpDialogMsg");
        before = relation.relationship;
        game.Send("DatingDoCmdMsg", InteractCmd.giveGift);
        game.Send("BagClickItemMsg", item);
        game.Send("DoInteractCmdGetDataMsg");
        Assert.False(me.itemsInBag.ContainsKey(item));
        Assert.True(relation.relationship > before);

        game.Send("SpeedUpDialogMsg");
        game.Send("DatingDoCmdMsg", 20);
        game.Find("commonDlg(Clone)").GetComponent<CommonDialogWrapper>().OnConfirm();
        game.Run(GameDriver.Step);
        Assert.True(User.IsPlayerEmployee(npc.characterID));
    }

    [Fact(Skip = "CityBlockNPCDetailWrapper.Start indexes choosetoggles/tagPages/chooseSprite, lists the prefab held: empty on the placeholder")]
    public void TheNPCDetailShowsTheInfoTabLogAndBag()
    {
        GameDriver game = new GameDriver().NewGame();
        OpenBlock(game, 1);
        int shop = CityBlockFrame.blockToShowDetail.buildings.FindIndex(b => b.buildingType == CityBuildingType.ingredientShop);
        game.Send("SelectBuildingMsg", shop);
        game.Click("CityBlockFrame(Clone)/buildingOwner");
        Assert.Contains(CityBlockNPCDetailFrame.info.GetFullName(), game.Labels("CityBlockNPCDetailFrame(Clone)"));
    }

    [Fact(Skip = "PhoneFrameWrapper.Start indexes choosetoggles, a list the prefab held: empty on the placeholder, so the friend list is never built")]
    public void ThePhoneListsFriendsAndAsksOneOnADateOnceADay()
    {
        GameDriver game = new GameDriver().NewGame();
        game.Send("CheckPhoneMsg");
        Sandbox.Character friend = App.Game.World.GetCharacterByID(User.viewUser.childhoodFriendId);
        Assert.Contains(friend.GetFullName(), game.Labels("PhoneFrame(Clone)"));
    }

    [Fact]
    public void AnAcceptedWishIsDoneByASocialCommandAndRewarded()
    {
        GameDriver game = new GameDriver().NewGame();
        MainUIFrame main = MainUIFrame.Instance;
        for (int i = 0; i < 100 && !main.wishes2Choose.Any(w => w.category == RoleWishCategory.social); i++)
            main.OnNewDay();
        game.Send("ClickWishItemMsg", main.wishes2Choose.FindIndex(w => w.category == RoleWishCategory.social));
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.RoleWishDetail));
        game.Send("BtnAcceptWishMsg");
        RoleWish wish = Assert.Single(User.viewUser.wishes);
        Assert.False(wish.bDone);

        VisitAndTalk(game, App.Game.World.GetCharacterByID(User.viewUser.childhoodFriendId));
        Assert.Contains("求教...", game.Labels("DatingAtBuildingFrame(Clone)/cmdListGrid"));
        game.Send("DatingDoCmdMsg", InteractCmd.learnSkill);
        game.Send("BagClickItemMsg", 80013);
        game.Send("DoInteractCmdGetDataMsg");
        Assert.True(wish.bDone);

        game.Send("CloseUIMsg");
        game.Send("CloseUIMsg");
        game.RunUntil(() => game.State is BuildState && App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame), 10f);
        int mana = User.viewUser.mana;
        game.Send("ClickCurWishMsg", 0);
        game.Send("BtnDoneWishMsg");
        Assert.Empty(User.viewUser.wishes);
        Assert.Equal(mana + wish.cfg.rewardCount1, User.viewUser.mana);
    }

    [Fact]
    public void AShopOwnerGreetsThePlayerInASpeechPopup()
    {
        GameDriver game = new GameDriver().NewGame();
        OpenBlock(game, 1);
        int shop = CityBlockFrame.blockToShowDetail.buildings.FindIndex(b => b.buildingType == CityBuildingType.ingredientShop);
        game.Send("SelectBuildingMsg", shop);
        game.Send("BtnShoppingMsg");
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.NPCDialogFrame));
        Assert.Contains(game.Labels("NPCDialogFrame(Clone)"), t => t.Contains("Welcome! Take a look around."));
        game.Send("EvtSpeedUpDialogMsg");
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.NPCDialogFrame));
    }

    [Fact]
    public void WithNoStaminaLeftAVisitIsRefusedAndTheMonthReportRefillsIt()
    {
        GameDriver game = new GameDriver().NewGame();
        OpenBlock(game, 1);
        while (User.viewUser.stemina > 0)
        {
            Visit(game, 1);
            game.Send("CloseUIMsg");
        }
        int shop = CityBlockFrame.blockToShowDetail.buildings.FindIndex(b => b.buildingType == CityBuildingType.ingredientShop);
        game.Send("SelectBuildingMsg", shop);
        game.Send("BtnGotoBuildingMsg");
        Assert.Equal("本月的行动力已经不足！", GameDriver.Comp<ToastView>(game.Find("ToastUI(Clone)")).MessageLabel.text);
        Assert.False(App.Game.GUIFrameMgr.IsActive(GUIFrameID.DatingAtBuildingFrame));
        Assert.Equal(0, User.viewUser.stemina);

        game.Send("CloseUIMsg");
        game.RunUntil(() => game.State is BuildState && App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame), 10f);
        game.Send("NextMonthMsg");
        Assert.True(App.Game.GUIFrameMgr.IsActive(GUIFrameID.MonthReportFrame));
        game.Send("BtnCloseMsg");
        Assert.Equal(GameConfig.maxSteminaPerMonth, User.viewUser.stemina);
    }
}
