/// <summary>
/// Returns MyStatics.GetCustomerServed() for the current battle and ignores the argument.
/// </summary>
public class CustomerServedGetter : ParamGetter
{
    public double Get(int v)
    {
        return BattleState.Instance.MyStatics.GetCustomerServed();
    }
}
