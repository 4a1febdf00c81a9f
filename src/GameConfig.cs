/*
 * Game-wide tuning values, ids and text color codes kept as public static fields that are not
 * readonly, so every caller shares them and any code can change them at runtime. The class has no
 * instance fields, and statics are not part of serialized instance data.
 */
using System;

[Serializable]
public class GameConfig {
  public static int totalTimeForDailyMode = 90;
  public static int customerBasicWaitDuration = 30;
  public static int customerBasicWaitDurationInQueue = 60;
  public static int checkerHardnessCount = 5;
  public static int maxSteminaPerMonth = 5;
  public static int ingredientDeliveryTime = 10;
  public static int ingredientWarningThreshold = 2;

  public static int storageObjectId = 99999;

  public static int childhoodFriendPeopleType = 19999;
  public static int foodAssoPeopleType = 19998;
  public static int tigerMachineBossType = 19997;
  public static int buildingBaseRent = 1000;

  /// <summary>
  /// Equipment config ids of the kitchen's six equipment slots (Json/equips).
  /// </summary>
  public static int EquipmentId_Teapot = 22001;
  /// <summary>
  /// Together with EquipmentId_Teapot these form consecutive ids 22001 to 22006.
  /// </summary>
  public static int EquipmentId_JuiceMaker = 22002;
  public static int EquipmentId_Blender = 22003;
  public static int EquipmentId_Oven = 22004;
  public static int EquipmentId_IceMaker = 22005;
  public static int EquipmentId_IcecreamMaker = 22006;

  /// <summary>
  /// Thresholds rise in order: 3, then 5, then 8.
  /// </summary>
  public static int shopStarThreshold1 = 3;
  public static int shopStarThreshold2 = 5;
  public static int shopStarThreshold3 = 8;

  // Colors for text
  public static string itemNameColorCode = "[f0a539]";
  /// <summary>
  /// Each is six hex digits in square brackets, one per kind of text.
  /// </summary>
  public static string peoleNameColorCode = "[f3327a]";
  public static string buildingNameColorCode = "[ac32f3]";
  public static string highLightColorCode = "[f56b0e]";
  public static string commonTextColorCode = "[3a3a3a]";

  // food regions
  public class FoodRegion {
    /// <summary>
    /// Static fields rather than const, so unlike DishCategory these cannot be switch case labels.
    /// Regions run from min 1 to max 9; commonChina is 0, outside that range.
    /// </summary>
    public static int commonChina = 0;
    public static int min = 1;

    public static int northwest = 1;
    public static int north = 2;
    public static int guagndong = 3;
    public static int southwest = 4;
    public static int japan = 5;
    public static int western = 6;
    public static int shanghai = 7;
    public static int huguang = 8;
    public static int mintai = 9;
    public static int max = 9; 
  }
  public class FoodCategory {
    /// <summary>
    /// common is 0, below min; min 1 and max 9 span noodle through drink.
    /// </summary>
    public static int common = 0;
    public static int min = 1;
    public static int noodle = 1;
    public static int riceNoodle = 2;
    public static int soup = 3;
    public static int dumpling = 4;
    public static int bread = 5;
    public static int rice = 6;
    public static int meat = 7;
    public static int snack = 8;
    public static int drink = 9;
    public static int dish = 10;
    public static int max = 9;
  }
}
