/// <summary>
/// Kinds of encyclopedia entry (PediaItem.contentType).
/// </summary>
public enum PediaType
{
    INGREDIENT = 1,
    SKILL = 2,
    DISH = 3,
}
