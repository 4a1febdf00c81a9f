/*
 * Serializable data for one piece of kitchen equipment: behaviour flags, lists of auto-produced
 * ingredient ids and dish ids, a progress-bar offset and working-animation timing.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EquipmentConfig {
  public int id;
  public string name;
  public bool bDragIntoContainerToComplete;
  public bool bAutoProductDish;
  public bool bProductionTakeNoTime;
  public bool bHeater;
  /// <summary>
  /// Both lists start empty rather than null.
  /// </summary>
  public List<int> autoProductIngredients = new List<int>();
  public List<int> dishIDs = new List<int>();

  public float pbarOffsetX;
  public float pbarOffsetY;
  public bool bOutputInSelf;

  public int workingAnimFrames;
  public float workingAnimInterval;

  public bool bMainQueue = false;

  /// <summary>
  /// Int constants for equipment queue types: two main queues (1 and 2) and three additional queues
  /// (3 to 5).
  /// </summary>
  public class EquipmentType {
    public const int main_queue_1 = 1; 
    public const int main_queue_2 = 2;
    public const int additional_queue_1 = 3; 
    public const int additional_queue_2 = 4;
    public const int additional_queue_3 = 5;
  }

  public virtual void Initialize() {
  }
}
