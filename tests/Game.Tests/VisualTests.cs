/*
 * Checks what characters and effects look like on screen: portrait sprites against each
 * character's look table, a battle customer's face and facing as its mood and state change, the
 * paying customer's coins in flight and the light tweens. PartSprite turns a look into the sprite
 * name each part should show, and AssertShows compares a portrait's sprites against it. Play
 * advances frames while answering the day's dialogs and starting the day once, and
 * StartDayUntilACustomerWaits uses it to get a waiting customer for the battle tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class VisualTests
{
    static rolePartsNew Parts => App.Game.World.bodyPartsDB;

    /// <summary>The sprite a part of the look shows: its table entry, or none when not worn.</summary>
    static string PartSprite(Sandbox.Character c, int part) => PartSprite(c.bodyParam, c.gender, part);

    static string PartSprite(rolePartsNew.BodyPartParam look, int gender, int part, string suffix = "")
    {
        // A part index of 0 means the part is not worn and gives null; index n gives entry n-1 of
        // that part's list, so index 3 reads entry 2.
        int index = rolePartsNew.GetPartIndex(look, part);
        // Gender 0 reads the male table and any other value the female one.
        List<rolePartsNew.PartsDB> db = gender == 0 ? Parts.partsDBMale : Parts.partsDBFemale;
        return index == 0 ? null : db[part].data[index - 1] + suffix;
    }

    static void AssertShows(roleImageNGUINew img, Sandbox.Character c)
    {
        // The array's position is taken as the part number, so PartSprite(c, k) is compared
        // against the k-th sprite; a disabled sprite counts as null.
        UISprite[] sprites = { img.body, img.eye, img.eyeBow, img.face, img.hair, img.mouth, img.nose, img.glass, img.hat, img.earing };
        for (int k = 0; k < sprites.Length; k++)
            Assert.Equal(PartSprite(c, k), sprites[k].enabled ? sprites[k].spriteName : null);
    }

    /// <summary>Runs frames as a person plays a shop day: the day's event dialog and the guide's lines are
    /// clicked on, and the day starts once its goals are shown.</summary>
    static void Play(GameDriver game, Func<bool> done, float seconds)
    {
        // The day is started only once, even though the battle frame stays active on later frames.
        bool ready = false;
        game.RunUntil(() =>
        {
            // Checked every frame: event dialog first, then guide lines, and only once neither is
            // up is the day started.
            if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.WorldEventFrame))
                game.Send("EvtSpeedUpDialogMsg");
            else if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.NBGuideFrame))
                game.Send("OnNBGDialogueClick");
            else if (!ready && App.Game.GUIFrameMgr.IsActive(GUIFrameID.BattleUIFrame))
            {
                ready = true;
                game.Send("ready2Go");
            }
            return done();
        }, seconds);
    }

    static CustomerComp StartDayUntilACustomerWaits(GameDriver game)
    {
        game.Send("StartRunShopMsg");
        game.Send("BtnStartInstanceMsg");
        CustomerComp customer = null;
        // Scans the scene's root objects each frame; the assignment inside the predicate keeps the
        // first waiting customer found, which stays null if none appears within 30 seconds.
        Play(game, () => (customer = UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects()
            .Select(go => GameDriver.Comp<CustomerComp>(go))
            .FirstOrDefault(c => c != null && c.Owner.CurState == Customer.Status.waiting)) != null, 30f);
        return customer;
    }

    [Fact]
    public void PortraitsShowTheLookAndNameTheyWereGiven()
    {
        GameDriver game = new GameDriver().NewGame();
        game.Run(1f);
        Sandbox.Character me = ((DataSysUser)App.Game.DataMgr.GetDataSys(DataSysID.User)).viewUser.myCharacter;
        // The main screen's portrait shows the player's look with its name label hidden.
        roleImageNGUINew mine = GameDriver.Comp<roleImageNGUINew>(game.Find("MainUIFrame(Clone)/playerImg"));
        AssertShows(mine, me);
        Assert.False(mine.nameLabel.gameObject.activeSelf);

        // An NPC with parents, from the owner card of a building in the city.
        game.Send("BtnCitysMsg");
        game.RunUntil(() => App.Game.GUIFrameMgr.IsActive(GUIFrameID.CityBlockFrame), 10f);
        List<Sandbox.CityBuilding> buildings = CityBlockFrame.blockToShowDetail.buildings;
        // Picks the first building whose owner exists and has a father, so the parents tab has
        // someone to show.
        int b = buildings.FindIndex(x => App.Game.World.GetCharacterByID(x.owner)?.Father != null);
        Sandbox.Character npc = App.Game.World.GetCharacterByID(buildings[b].owner);
        // Selects the building by its index in the block's list.
        game.Send("SelectBuildingMsg", b);
        game.Click("CityBlockFrame(Clone)/buildingOwner");
        game.Run(GameDriver.Step);
        Assert.Same(npc, CityBlockNPCDetailFrame.info);
        roleImageNGUINew self = GameDriver.Comp<roleImageNGUINew>(game.Find("CityBlockNPCDetailFrame(Clone)/page0/selfImg"));
        AssertShows(self, npc);
        Assert.False(self.nameLabel.gameObject.activeSelf);

        game.Click("CityBlockNPCDetailFrame(Clone)/tab3");
        // The first child under the parents tab's container is the father's portrait, which does
        // show his name.
        roleImageNGUINew father = GameDriver.Comp<roleImageNGUINew>(game.Find("CityBlockNPCDetailFrame(Clone)/page3/parents").transform.GetChild(0).gameObject);
        AssertShows(father, npc.Father);
        Assert.True(father.nameLabel.gameObject.activeInHierarchy);
        Assert.Equal(npc.Father.GetFullName(), father.nameLabel.text);
    }

    [Fact]
    public void ABattleCustomersFaceFollowsItsMoodAndItTurnsRoundToLeave()
    {
        GameDriver game = new GameDriver().NewGame();
        CustomerComp customer = StartDayUntilACustomerWaits(game);
        roleImageNew img = GameDriver.Comp<roleImageNew>(customer.gameObject);
        PeopleConfig who = customer.Owner.Config;
        // While waiting the eye sprite is the plain table entry, with no suffix.
        Assert.Equal(PartSprite(who.bodyParam, who.gender, rolePartsNew.PART_EYE), img.eye.sprite.name);

        Play(game, () => customer.Owner.CurExpression == Customer.ExpressionType.Exp_Bored, 30f);
        // A bored customer's eye and mouth switch to the _bored variant while the hair keeps its
        // plain sprite.
        Assert.Equal(PartSprite(who.bodyParam, who.gender, rolePartsNew.PART_EYE, "_bored"), img.eye.sprite.name);
        Assert.Equal(PartSprite(who.bodyParam, who.gender, rolePartsNew.PART_MOUTH, "_bored"), img.mouth.sprite.name);
        Assert.Equal(PartSprite(who.bodyParam, who.gender, rolePartsNew.PART_HAIR), img.hair.sprite.name);

        Play(game, () => customer.Owner.CurExpression == Customer.ExpressionType.Exp_Angry, 30f);
        Assert.Equal(PartSprite(who.bodyParam, who.gender, rolePartsNew.PART_EYEBOW, "_angry"), img.eyeBow.sprite.name);

        Assert.True(img.body.transform.localScale.x > 0);
        Play(game, () => customer.Owner.CurState == Customer.Status.leaving, 30f);
        // Leaving flips the body's x scale from positive to negative, turning the figure round.
        Assert.True(img.body.transform.localScale.x < 0);
    }

    [Fact]
    public void APayingCustomersCoinsFlyToTheMoneyIconAfterTheirDelayAndThenCountTheMoney()
    {
        GameDriver game = new GameDriver().NewGame();
        CustomerComp customer = StartDayUntilACustomerWaits(game);
        BattleTests.Serve(game, customer.Owner);
        PeopleConfig who = customer.Owner.Config;
        // A served customer shows the _satisfied mouth, three coins are spawned under the UI root,
        // and the earnings label stays empty until they land.
        Assert.Equal(PartSprite(who.bodyParam, who.gender, rolePartsNew.PART_MOUTH, "_satisfied"), GameDriver.Comp<roleImageNew>(customer.gameObject).mouth.sprite.name);
        List<BezierVFX2D> coins = game.Find("UI Root").GetComponentsInChildren<BezierVFX2D>().ToList();
        Assert.Equal(3, coins.Count);
        UILabel money = GameDriver.Comp<UILabel>(game.Find("BattleUIFrame(Clone)/moneyEarned"));
        Assert.Equal("", money.text);

        // Each coin waits at its start for its delay, flies for its time and lands on its end.
        var flights = coins.Select(c => (coin: c, at: c.transform, delay: c.m_delay, time: c.m_Duration, start: (Vector3)c.startPosition, end: (Vector3)c.endPosition)).ToList();
        Dictionary<BezierVFX2D, float> landed = new Dictionary<BezierVFX2D, float>();
        // Steps one frame at a time for at most 5 seconds, until all three coins are counted as
        // landed.
        for (float t = GameDriver.Step; landed.Count < 3 && t < 5f; t += GameDriver.Step)
        {
            game.Run(GameDriver.Step);
            foreach (var f in flights.Where(f => !landed.ContainsKey(f.coin)))
            {
                // A coin is destroyed on landing, and Unity's overloaded == makes a destroyed
                // object equal null, so the step it vanished is recorded as its landing time.
                if (f.coin == null)
                    landed[f.coin] = t;
                else if (t < f.delay - GameDriver.Step)
                    Assert.Equal(f.start, f.at.localPosition);
            }
        }
        foreach (var f in flights)
        {
            // Each coin must land within two frame steps of its delay plus its flight time, at its
            // end position.
            Assert.InRange(landed[f.coin], f.delay + f.time - 2 * GameDriver.Step, f.delay + f.time + 2 * GameDriver.Step);
            Assert.Equal(f.end, f.at.localPosition);
        }
        // Once the coins have landed the label shows the day's total pay with thousands
        // separators, and it is not 0.
        Assert.Equal(BattleState.Instance.MyStatics.GetTotalPay().ToString("N0"), money.text);
        Assert.NotEqual("0", money.text);
    }

    [Fact]
    public void TheLightTweensChangeIntensityAndRangeOverTheirTime()
    {
        // Nothing in the game's code starts them (its prefabs carry them): a lamp is tweened as they do.
        GameDriver game = new GameDriver();
        GameObject lamp = new GameObject("lamp");
        Light light = lamp.AddComponent<Light>();
        light.intensity = 1f;
        light.range = 10f;
        // Both tweens last 1 second: intensity goes from 1 to 3 and range from 10 to 30.
        TweenLightIntensity.Begin(lamp, 1f, 3f);
        TweenLightRange.Begin(lamp, 1f, 30f);

        game.Run(0.5f);
        // Halfway through the values are near their midpoints, 2 and 20, allowing 10% either way
        // for frame steps.
        Assert.InRange(light.intensity, 1.8f, 2.2f);
        Assert.InRange(light.range, 18f, 22f);
        // After 1.1 seconds the tweens have reached their end values exactly and the range tween
        // has disabled itself.
        game.Run(0.6f);
        Assert.Equal(3f, light.intensity);
        Assert.Equal(30f, light.range);
        Assert.False(GameDriver.Comp<TweenLightRange>(lamp).enabled);
    }
}
