/// <summary>
/// Returns MyStatics.GetDishesBurned() for the current battle and ignores the argument.
/// </summary>
public class DishesBurnedGetter : ParamGetter
{
    public double Get(int v)
    {
        return BattleState.Instance.MyStatics.GetDishesBurned();
    }
}
