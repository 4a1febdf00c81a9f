/*
 * Serializable data for one ingredient, including its price, kind, slot, starter flags and season.
 */
using System;

[Serializable]
public class IngredientConfig {
  public int id;
  public string name;
  /// <summary>
  /// DishConfig.GetIngredientPrice adds up this value.
  /// </summary>
  public int price;
  public int kind;
  public int slotID;
  public bool bStarter;
  public int starterEquipment;
  public bool bAutoAddToProduction;
  public int spicy;

  public int season;
  public int shopID;

  public virtual void Initialize() {
  }
}
