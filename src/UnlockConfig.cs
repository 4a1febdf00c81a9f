/// <summary>
/// Unlock config rows give a month and day, a function id and a hint flag. UnlockFunctions holds
/// the integer code for each unlockable function.
/// </summary>
public class UnlockConfig
{
    public int id;
    public string name;
    public int month;
    public int day;
    public int functionId;

    public bool bShowHint;
}

public class UnlockFunctions
{

    public const int cafe = 1;
    public const int city = 2;
    public const int takeOut = 3;
    public const int instanceTask = 4;
    public const int operation = 5;
    public const int behavior = 6;
    public const int cellPhone = 7;
    public const int bargin = 8;
    public const int combo = 9;
    public const int events = 10;
    public const int pedia = 11;
    public const int playerWish = 12;
}
