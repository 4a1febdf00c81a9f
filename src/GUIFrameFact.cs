/*
 * Registers each interface frame with the frame manager reached through App.Game. Each frame
 * object, built with its GUIFrameID, is paired with the Resources path of its prefab and the
 * wrapper component type. Nothing is loaded here: the path and type are only stored, and GUIFrame
 * reads them when it first makes its screen. The four Build groups are separate public entry
 * points, so a group's frames exist only after its method has run. Every call needs App.Game and
 * its GUIFrameMgr to be in place already.
 */
using System;

/// <summary>
/// Builds every frame object with its id, the Resources path of its prefab and the wrapper class
/// the prefab carries. All frames are built up front because many keep a static Instance that is
/// read before they are first opened.
/// </summary>
public static class GUIFrameFact
{
    /// <summary>
    /// Frames used from boot on, in every state: loading, transitions, message box, guided tour.
    /// </summary>
    public static void BuildUndeadGUI()
    {
        // The loading frame passes no wrapper type, so GUIFrame.CreateRoot adds no component to
        // its copy. A CallWapperFunction on this frame reaches only the MonoBehaviours the prefab
        // itself carries.
        Build(new LoadingFrame(GUIFrameID.LoadingFrame), "UI/LoadingFrame", null);
        // CreateRoot adds each wrapper to a copy that is still inactive. The wrapper's Awake
        // therefore runs only when Active switches the copy on, inside the window where wrapper
        // calls are queued until the screen is awake.
        Build(new SwitchingUIFrame(GUIFrameID.SwitchingUIFrame), "UI/SwitchingUIFrame", typeof(SwitchingUIFrameWrapper));
        Build(new CircleScreenClipFrame(GUIFrameID.CirleScreenClipAnim), "UI/CircleScreenClipFrame", typeof(CircleScreenClipWrapper));
        // Once opened, the copy sits under the UI root as "MsgBoxFrame(Clone)". HostInput.Find
        // finds no scene root of that name, so it retries from the first part below "UI Root". A
        // host line like "click MsgBoxFrame(Clone)/..." needs no root prefix.
        Build(new MsgBoxFrame(GUIFrameID.MsgBoxFrame), "UI/MsgBoxFrame", typeof(MsgBoxFrameWrapper));
        Build(new AccwizFrame(GUIFrameID.AccwizFrame), "UI/AccwizFrame", typeof(AccwizFrameWrapper));
    }

    /// <summary>
    /// Frames of the bundle download; its retry dialog (GUIFrameID.DownloadRetryDialog) has no
    /// frame class, so there is nothing to build.
    /// </summary>
    public static void BuildBundleGUI()
    {
    }

    /// <summary>
    /// Frames any state may open: NPC speech, newbie guide, unlock notice, settings, debug tool.
    /// </summary>
    public static void BuildGlobalUI()
    {
        // The group's comment says any state may open these frames. That holds only once this
        // method has run, because a frame that was never registered has no prefab path or wrapper
        // for its copy.
        Build(new NPCDialogFrame(GUIFrameID.NPCDialogFrame), "UI/NPCDialogFrame", typeof(NPCDialogWrapper));
        Build(new NBGuideFrame(GUIFrameID.NBGuideFrame), "UI/NBGuideFrame", typeof(NBGuideWrapper));
        Build(new UnlockNotificationFrame(GUIFrameID.UnlockNotification), "UI/UnlockNotificationFrame", typeof(UnlockNotificationWrapper));
        Build(new SettingFrame(GUIFrameID.SettingsUIFrame), "UI/SettingFrame", typeof(SettingFrameWrapper));
        Build(new DebugToolFrame(GUIFrameID.DebugTool), "UI/DebugToolFrame", typeof(DebugToolWrapper));
    }

    /// <summary>
    /// The frames of the game itself (login, player creation, shop, city, battle), built once the
    /// bundles are loaded.
    /// </summary>
    public static void BuildBuildingUI()
    {
        // Each prefab path is loaded by name only when the frame first makes its copy. A path with
        // no matching resource therefore fails on the first opening or wrapper call, not here at
        // registration.
        Build(new LoginFrame(GUIFrameID.loginFrame), "UI/LoginFrame", typeof(LoginFrameWrapper));
        Build(new CreatePlayerRoleFrame(GUIFrameID.CreatePlayerAvatarFrame), "UI/CreatePlayerRoleFrame", typeof(CreatePlayerRoleWrapper));
        Build(new MainUIFrame(GUIFrameID.MainUIFrame), "UI/MainUIFrame", typeof(MainUIFrameWrapper));
        Build(new AddDishToMenuFrame(GUIFrameID.AddDishToMenuFrame), "UI/AddDishToMenuFrame", typeof(AddDishToMenuFrameWrapper));
        Build(new AddStaffToShopFrame(GUIFrameID.AddStaffToShopFrame), "UI/AddStaffToShopFrame", typeof(AddStaffToShopFrameWrapper));
        Build(new AllCompanyEmployeesFrame(GUIFrameID.AllEmployeesFrame), "UI/AllCompanyEmployeesFrame", typeof(AllCompanyEmployeesWrapper));
        Build(new BagFrame(GUIFrameID.BagFrame), "UI/BagFrame", typeof(BagFrameWrapper));
        Build(new BargainFrame(GUIFrameID.BargainFrame), "UI/BargainFrame", typeof(BargainFrameWrapper));
        Build(new BattleResultFrame(GUIFrameID.BattleResultFrame), "UI/BattleResultFrame", typeof(BattleResultFrameWrapper));
        Build(new BattleUIFrame(GUIFrameID.BattleUIFrame), "UI/BattleUIFrame", typeof(BattleUIFrameWrapper));
        Build(new BuyItemFrame(GUIFrameID.BuyItemFrame), "UI/BuyItemFrame", typeof(BuyItemWrapper));
        Build(new CafeStarResultFrame(GUIFrameID.CafeStarResultFrame), "UI/CafeStarResultFrame", typeof(CafeStarResultWrapper));
        Build(new ChallengeFrame(GUIFrameID.ChallengeFrame), "UI/ChallengeFrame", typeof(ChallengeWrapper));
        Build(new ChangeDishPriceFrame(GUIFrameID.ChangeDishPriceFrame), "UI/ChangeDishPriceFrame", typeof(ChangeDishPriceFrameWrapper));
        Build(new ChangeHardnessFrame(GUIFrameID.ChangeHardnessFrame), "UI/ChangeHardnessFrame", typeof(ChangeHardnessFrameWrapper));
        Build(new ChangeServiceTimeFrame(GUIFrameID.ChangeShopServiceTimeFrame), "UI/ChangeServiceTimeFrame", typeof(ChangeServiceTimeFrameWrapper));
        Build(new CheckEmployeeFrame(GUIFrameID.CheckEmployeeFrame), "UI/CheckEmployeeFrame", typeof(CheckEmployeeWrapper));
        Build(new CheckInstructionsFrame(GUIFrameID.CheckInstructionsFrame), "UI/CheckInstructionsFrame", typeof(CheckInstructionsFrameWrapper));
        Build(new CityBlockFrame(GUIFrameID.CityBlockFrame), "UI/CityBlockFrame", typeof(CityBlockFrameWrapper));
        Build(new CityBlockNPCDetailFrame(GUIFrameID.CityBlockNPCDetailFrame), "UI/CityBlockNPCDetailFrame", typeof(CityBlockNPCDetailWrapper));
        Build(new CityMapsFrame(GUIFrameID.CityMapsFrame), "UI/CityMapsFrame", typeof(CityMapFrameWrapper));
        Build(new DatingAtBuildingFrame(GUIFrameID.DatingAtBuildingFrame), "UI/DatingAtBuildingFrame", typeof(DatingAtBuildingWrapper));
        Build(new DishDetailFrame(GUIFrameID.DishDetailFrame), "UI/DishDetailFrame", typeof(DishDetailFrameWrapper));
        Build(new EmployeeDetailFrame(GUIFrameID.EmployeeDetailFrame), "UI/EmployeeDetailFrame", typeof(EmployeeDetailFrameWrapper));
        Build(new InstancesBrowserFrame(GUIFrameID.InstanceBrowserFrame), "UI/InstancesBrowserFrame", typeof(InstancesBrowserFrameWrapper));
        Build(new InstanceDetailFrame(GUIFrameID.InstanceDetail), "UI/InstanceDetailFrame", typeof(InstanceDetailWrapper));
        Build(new InstanceEntranceFrame(GUIFrameID.InstanceEntranceFrame), "UI/InstanceEntranceFrame", typeof(InstanceEntranceWrapper));
        Build(new InstanceKitchenFrame(GUIFrameID.InstanceKitchenFrame), "UI/InstanceKitchenFrame", typeof(InstanceKitchenWrapper));
        Build(new InteractCmdGetDataFrame(GUIFrameID.InteractCmdGetDataFrame), "UI/InteractCmdGetDataFrame", typeof(InteractCmdGetDataWrapper));
        Build(new KitchenItemUpgradeFrame(GUIFrameID.KitchenItemUpgradeFrame), "UI/KitchenItemUpgradeFrame", typeof(KitchenItemUpgradeWrapper));
        Build(new MarketFrame(GUIFrameID.MarketFrame), "UI/MarketFrame", typeof(MarketFrameWrapper));
        Build(new MonthReportFrame(GUIFrameID.MonthReportFrame), "UI/MonthReportFrame", typeof(MonthReportWrapper));
        Build(new NPCLogFrame(GUIFrameID.NPCLogFrame), "UI/NPCLogFrame", typeof(NPCLogWrapper));
        Build(new PediaFrame(GUIFrameID.PediaFrame), "UI/PediaFrame", typeof(PediaFrameWrapper));
        Build(new PhoneFrame(GUIFrameID.PhoneFrame), "UI/PhoneFrame", typeof(PhoneFrameWrapper));
        Build(new PlayerCharacterFrame(GUIFrameID.PlayerCharacterFrame), "UI/PlayerCharacterFrame", typeof(PlayerCharacterWrapper));
        Build(new QueryFrame(GUIFrameID.QueryFrame), "UI/QueryFrame", typeof(QueryWrapper));
        // This prefab name differs from the frame's class name. Its copy is
        // "ReviewCompanyUIFrame(Clone)", and host paths and tests must use that name.
        Build(new ReviewCompanyFrame(GUIFrameID.ReviewCompanyFrame), "UI/ReviewCompanyUIFrame", typeof(ReviewCompanyFrameWrapper));
        Build(new RoleWishFrame(GUIFrameID.RoleWishDetail), "UI/RoleWishFrame", typeof(RoleWishWrapper));
        Build(new ShopBrowserFrame(GUIFrameID.ShopBrowserFrame), "UI/ShopBrowserFrame", typeof(ShopBrowserWrapper));
        Build(new ChangePriceFrame(GUIFrameID.ShopChangePriceFrame), "UI/ChangePriceFrame", typeof(ChangePriceWrapper));
        Build(new CheckDishDetailFrame(GUIFrameID.ShopCheckDishDetail), "UI/CheckDishDetailFrame", typeof(CheckDishDetailWrapper));
        Build(new CheckSkillDetailFrame(GUIFrameID.ShopCheckSkillDetail), "UI/CheckSkillDetailFrame", typeof(CheckSkillDetailWrapper));
        Build(new ShopCreateItemFrame(GUIFrameID.ShopCreateItemFrame), "UI/ShopCreateItemFrame", typeof(ShopCreateItemWrapper));
        Build(new ShopHistoryFrame(GUIFrameID.ShopHistoryFrame), "UI/ShopHistoryFrame", typeof(ShopHistoryWrapper));
        Build(new ShopInstanceDetailFrame(GUIFrameID.ShopInstanceDetailFrame), "UI/ShopInstanceDetailFrame", typeof(ShopInstanceDetailWrapper));
        // Likewise, the kitchen frame's copy is named after its prefab, "ShopKitchenUI(Clone)",
        // not after the class.
        Build(new ShopKitchenFrame(GUIFrameID.ShopKitchenFrame), "UI/ShopKitchenUI", typeof(ShopKitchenWrapper));
        Build(new ShopMenuFrame(GUIFrameID.ShopMenuFrame), "UI/ShopMenuFrame", typeof(ShopMenuWrapper));
        Build(new TestListFrame(GUIFrameID.TestListFrame), "UI/TestListFrame", typeof(TestListFrameWrapper));
        Build(new TigerMachineFrame(GUIFrameID.TigerMachineFrame), "UI/TigerMachineFrame", typeof(TigerMachineWrapper));
        Build(new UpgradeObjFrame(GUIFrameID.UpragdeObjFrame), "UI/UpgradeObjFrame", typeof(UpgradeObjWrapper));
        Build(new WorldEventFrame(GUIFrameID.WorldEventFrame), "UI/WorldEventFrame", typeof(WorldEventWrapper));
    }

    /// <summary>
    /// Only forwards to RegisterFrame, which hands the path and wrapper type to the frame through
    /// GUIFrame.SetPrefab. The frame object stays for the whole game, while its screen is made on
    /// opening and destroyed on closing. Each opening therefore gets a fresh wrapper of the type
    /// given here.
    /// </summary>
    static void Build(GUIFrame frame, string prefabPath, Type wrapperType)
    {
        // Reads App.Game at call time. If a Build group runs before App.Start has assigned Game,
        // this line throws a NullReferenceException, and no frame of that group after the failing
        // one gets registered.
        App.Game.GUIFrameMgr.RegisterFrame(frame, prefabPath, wrapperType);
    }
}
