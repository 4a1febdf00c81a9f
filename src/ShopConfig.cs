using System.Collections.Generic;

/// <summary>
/// Config row for a shop type, with the dishes, decorations and equipment it may start with.
/// </summary>
public class ShopConfig
{
    public int id;
    public string name;
    public bool bPlayerUse;
    public List<int> possibleBasicDishes = new List<int>();
    public List<int> possibleBasicDecorations = new List<int>();
    public List<int> possibleBasicEquips = new List<int>();

    public int newShopCost;
}
