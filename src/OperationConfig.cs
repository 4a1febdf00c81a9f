/// <summary>
/// Integer operation category codes, and operation config rows with name, description, cost and
/// effect fields.
/// </summary>
public class OperationCategory
{
    public static int yaohe = 1;
    public static int discount = 2;
    public static int give = 3;
    public static int free = 4;
}


public class OperationConfig
{

    public int id;
    public int category;
    public string name;
    public string desc;
    public int costType;
    public int costValue;
    public int effectType;
    public float effectValue;
}
