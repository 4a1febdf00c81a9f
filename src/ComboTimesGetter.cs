/// <summary>
/// Returns MyStatics.GetComboTimes() for the current battle and ignores the argument.
/// </summary>
public class ComboTimesGetter : ParamGetter
{
    public double Get(int v)
    {
        return BattleState.Instance.MyStatics.GetComboTimes();
    }
}
