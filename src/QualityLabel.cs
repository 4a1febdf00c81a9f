/// <summary>
/// Click modes of a DishOnMenuItem as the add-dish list passes them: LOST (0) opens the dish
/// detail, NORMAL (1) toggles the dish for adding to the menu.
/// </summary>
public enum QualityLabel
{
    LOST = 0,
    NORMAL = 1,
}
