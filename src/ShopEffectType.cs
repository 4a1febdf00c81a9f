/// <summary>
/// Values of PBShopEffect.effectType (copied from OperationConfig.effectType).
/// </summary>
public static class ShopEffectType
{
    /// <summary>A fraction added to the shop's customer flow.</summary>
    public const int additionalCustomerFlow = 1;
    /// <summary>A number of customers added each day.</summary>
    public const int additionalCustomer = 2;
}
