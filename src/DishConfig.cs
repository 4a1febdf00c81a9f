/*
 * Serializable dish data: the dish's properties and an ordered set of ProductionStep entries
 * describing how it is made. GetIngredientPrice walks those steps and totals their ingredient
 * prices through App.Game.GDHolder, so the holder's ingredient configs must be loaded before it is
 * called.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DishConfig {
  public int id;
  public string name;
  public int category;
  /// <summary>
  /// Values of category. Constants, so they can be used as switch case labels.
  /// </summary>
  public static class DishCategory {
    public const int dish_tea = 1;              // 茶
    public const int dish_fruitTea = 2;                      // 水果茶
    public const int dish_juice = 3;                         // 果汁
    public const int dish_cheeseTea = 4;                     // 芝士茶
    public const int dish_Sorbet = 5;                        // 雪泥
    public const int dish_milkShake = 6;                     // 奶昔
    public const int dish_milkTea = 7;                       // 奶茶
    public const int dish_speical = 8;                       // 特调
    public const int dish_localTea = 9;                      // 地方
    public const int dish_dessert = 10;                      // 洋点
  }

  public bool bTotalTimeLimit;
  public float minTotalTime;
  public float maxTotalTime;
  public bool bDragIntoContainerToComplete = false;
  public int basePrice;
  public bool bSemiProduct;
  public int ingredientForSemiProduct;
  public int shopID;
  public bool bHot;
  public string desc;

  /// <summary>
  /// Starts empty, so a dish with no configured steps has an ingredient price of 0.
  /// </summary>
  public List<ProductionStep> steps = new List<ProductionStep>();

  /// <summary>
  /// One production step, naming the ingredient, equipment and gesture used and its order;
  /// possibleOrders starts empty.
  /// </summary>
  public class ProductionStep {
    public int ingredientID;
    public int equipmentID;
    public int gestureID;
    public int order;
    public bool bTimeLimit = false;
    public float maxTime = 0;
    public bool bAutoNextStep;
    public bool bCanSkip;
    public bool bIgnoreOrder = false;
    public List<int> possibleOrders = new List<int>();
  }

  public virtual void Initialize() {
  }

  /// <summary>
  /// Adds the price of each step's ingredient; steps with ingredientID 0 or less add nothing.
  /// Example: steps using ingredients priced 3 and 5 plus one step with ingredientID 0 give 8. An
  /// ingredient used in two steps is counted twice.
  /// </summary>
  public int GetIngredientPrice() {
    int price = 0;
    for (int i = 0; i < steps.Count; i++) {
      var val = steps[i];
      if (val.ingredientID > 0) {
        price += App.Game.GDHolder.GetIngredientConfig(val.ingredientID).price;
      }
    }
    return price;
  }
}
