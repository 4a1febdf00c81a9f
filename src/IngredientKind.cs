/// <summary>
/// Values of IngredientConfig.kind. The three bought kinds each have their own shop slots (1 tea,
/// 2 fruit, 3 other); a semi-product is made in the kitchen from a dish. Kind 0 sits in a fixed
/// slot.
/// </summary>
public static class IngredientKind
{
    public const int meat = 1;
    public const int vegetbale = 2;
    public const int seasoning = 3;
    public const int semiProduct = 4;
}
