using System.Collections.Generic;

/// <summary>
/// Config row for a shop type, with the dishes, decorations and equipment it may start with.
/// </summary>
public class ShopConfig
{
    /// <summary>
    /// Equipment levels in a shop kitchen; a newly bought piece starts at SHOP_LEVEL_ONE.
    /// </summary>
    public const int SHOP_LEVEL_ONE = 1;
    public const int SHOP_LEVEL_TWO = 2;
    public const int SHOP_LEVEL_THREE = 3;

    public int id;
    public string name;
    public bool bPlayerUse;
    public List<int> possibleBasicDishes = new List<int>();
    public List<int> possibleBasicDecorations = new List<int>();
    public List<int> possibleBasicEquips = new List<int>();

    public int newShopCost;
}
