/// <summary>
/// Per-level object config row; Market reads basePrice at level 1 to price ingredients.
/// </summary>
public class ObjectLevelConfig
{
   public int id;
   public int objectID;
   public int level;
   public int upgradeCost;
   public string name;
   public int objectCount;
   public int basePrice;
   public int productionStepID;
   public float productionStepTime;
   public int outputCount;
   public int shopID;
}
