/// <summary>
/// Returns MyStatics.GetTotalPay() for the current battle and ignores the argument.
/// </summary>
public class TotalPaidMoneyGetter : ParamGetter
{
    public double Get(int v)
    {
        return BattleState.Instance.MyStatics.GetTotalPay();
    }
}
