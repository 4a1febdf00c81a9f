/// <summary>
/// Returns the usage count for the ingredient type id v from the current battle's statistics.
/// </summary>
public class IngredientUsedGetter : ParamGetter
{
    public double Get(int v)
    {
        return BattleState.Instance.MyStatics.GetIngredientUsedByType(v);
    }
}
