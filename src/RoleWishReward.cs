/// <summary>
/// Values of RoleWishConfig.reward1 / reward2.
/// </summary>
public static class RoleWishReward
{
    public const int mana = 1;
}
