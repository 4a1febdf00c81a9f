/// <summary>
/// Returns MyStatics.GetDishDiscarded() for the current battle and ignores the argument.
/// </summary>
public class DishesDiscardedGetter : ParamGetter
{
    public double Get(int v)
    {
        return BattleState.Instance.MyStatics.GetDishDiscarded();
    }
}
