using System;

/// <summary>
/// World event record: one trigger condition and one effect, each with three integer parameters.
/// </summary>
[Serializable]
public class WorldEventConfig {
  /// <summary>
  /// effectType values the world-event frame shows. 4, 5, 9 and 11 are the ones Sandbox.World
  /// executes; the others have no effect there.
  /// </summary>
  public enum EEffectType {
    AddResource = 1,
    IngredientStepTimeChange = 2,
    IngredientShortageEvent = 4,
    TrendyIngredientInceasedEvent = 5,
    FriendEvent = 6,
    StrangerConsultEvent = 7,
    CafeStar = 9,
    ChatWorldEvent = 11,
  }

  public int id;
  public string name;
  public string desc;

  public int triggerCondition;
  public int triggerConditionParam1;
  public int triggerConditionParam2;
  public int triggerConditionParam3;

  public int effectType;
  public int effectParam1;
  public int effectParam2;
  public int effectParam3;
}
