/// <summary>
/// Returns the usage count for the equipment type id v from the current battle's statistics.
/// </summary>
public class EquipUsedGetter : ParamGetter
{
    public double Get(int v)
    {
        return BattleState.Instance.MyStatics.GetEquipmentUsedByType(v);
    }
}
