/// <summary>
/// Returns MyStatics.GetReputation() for the current battle and ignores the argument.
/// </summary>
public class ReputationGetter : ParamGetter
{
    public double Get(int v)
    {
        return BattleState.Instance.MyStatics.GetReputation();
    }
}
