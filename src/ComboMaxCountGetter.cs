/// <summary>
/// Returns MyStatics.GetMaxComboCount() for the current battle and ignores the argument.
/// </summary>
public class ComboMaxCountGetter : ParamGetter
{
    public double Get(int v)
    {
        return BattleState.Instance.MyStatics.GetMaxComboCount();
    }
}
