/// <summary>
/// Returns MyStatics.GetCustomerAngry() for the current battle and ignores the argument.
/// </summary>
public class CustomerAngryGetter : ParamGetter
{
    public double Get(int v)
    {
        return BattleState.Instance.MyStatics.GetCustomerAngry();
    }
}
