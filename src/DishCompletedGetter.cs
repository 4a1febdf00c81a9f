/// <summary>
/// Returns the completed count for the dish type id v from the current battle's statistics.
/// </summary>
public class DishCompletedGetter : ParamGetter
{
    public double Get(int v)
    {
        return BattleState.Instance.MyStatics.GetDishCompletedByType(v);
    }
}
