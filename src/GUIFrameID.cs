/// <summary>
/// Ids of the interface frames, used to build, open, close and look up frames through GUIFrameMgr.
/// DownloadRetryDialog has no frame class, so nothing is built for it.
/// </summary>
public static class GUIFrameID
{
    /// <summary>
    /// GUIFrameMgr keys frames by these values, so each must be unique: registering a second frame
    /// under an id already in use unregisters the first frame's message handlers and replaces it,
    /// and Active then opens only the newer frame.
    /// </summary>
    public const int LoadingFrame = 1;
    public const int SwitchingUIFrame = 2;
    public const int CirleScreenClipAnim = 3;
    public const int MsgBoxFrame = 4;
    public const int AccwizFrame = 5;
    /// <summary>
    /// With no frame registered under 6, GUIFrameMgr.Active for this id logs an error and returns,
    /// IsActive reports false, and DeActive does nothing.
    /// </summary>
    public const int DownloadRetryDialog = 6;
    public const int NPCDialogFrame = 7;
    public const int NBGuideFrame = 8;
    public const int UnlockNotification = 9;
    public const int SettingsUIFrame = 10;
    public const int DebugTool = 11;
    public const int loginFrame = 12;
    public const int CreatePlayerAvatarFrame = 13;
    public const int MainUIFrame = 14;
    public const int AddDishToMenuFrame = 15;
    public const int AddStaffToShopFrame = 16;
    public const int AllEmployeesFrame = 17;
    public const int BagFrame = 18;
    public const int BargainFrame = 19;
    public const int BattleResultFrame = 20;
    public const int BattleUIFrame = 21;
    public const int BuyItemFrame = 22;
    public const int CafeStarResultFrame = 23;
    public const int ChallengeFrame = 24;
    public const int ChangeDishPriceFrame = 25;
    public const int ChangeHardnessFrame = 26;
    public const int ChangeShopServiceTimeFrame = 27;
    public const int CheckEmployeeFrame = 28;
    public const int CheckInstructionsFrame = 29;
    public const int CityBlockFrame = 30;
    public const int CityBlockNPCDetailFrame = 31;
    public const int CityMapsFrame = 32;
    public const int DatingAtBuildingFrame = 33;
    public const int DishDetailFrame = 34;
    public const int EmployeeDetailFrame = 35;
    public const int InstanceBrowserFrame = 36;
    public const int InstanceDetail = 37;
    public const int InstanceEntranceFrame = 38;
    public const int InstanceKitchenFrame = 39;
    public const int InteractCmdGetDataFrame = 40;
    public const int KitchenItemUpgradeFrame = 41;
    public const int MarketFrame = 42;
    public const int MonthReportFrame = 43;
    public const int NPCLogFrame = 44;
    public const int PediaFrame = 45;
    public const int PhoneFrame = 46;
    public const int PlayerCharacterFrame = 47;
    public const int QueryFrame = 48;
    public const int ReviewCompanyFrame = 49;
    public const int RoleWishDetail = 50;
    public const int ShopBrowserFrame = 51;
    public const int ShopChangePriceFrame = 52;
    public const int ShopCheckDishDetail = 53;
    public const int ShopCheckSkillDetail = 54;
    public const int ShopCreateItemFrame = 55;
    public const int ShopHistoryFrame = 56;
    public const int ShopInstanceDetailFrame = 57;
    public const int ShopKitchenFrame = 58;
    public const int ShopMenuFrame = 59;
    public const int TestListFrame = 60;
    public const int TigerMachineFrame = 61;
    public const int UpragdeObjFrame = 62;
    /// <summary>
    /// A new frame id can follow as 64. GUIFrameMgr uses these values only to look frames up and to
    /// remember open frames for AcitveRestore, so neither their order nor any gap between them
    /// matters to it.
    /// </summary>
    public const int WorldEventFrame = 63;
}
