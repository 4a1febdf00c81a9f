using System;

/// <summary>
/// World event record: one trigger condition and one effect, each with three integer parameters.
/// </summary>
[Serializable]
public class WorldEventConfig {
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
