/// <summary>
/// Kinds of city shop (CityBuilding.shopType, the shopType column of Json/cityBuildingNames);
/// 0 is a building without a shop.
/// </summary>
public static class ShopType
{
    public const int IngredientShop = 1;
}
