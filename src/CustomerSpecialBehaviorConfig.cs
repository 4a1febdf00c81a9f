/// <summary>
/// Config row for special customer behaviour: wait, pay, relation and other-customer modifiers,
/// plus the unlock month and day.
/// </summary>
public class CustomerSpecialBehaviorConfig
{
    public int id;
    public string name;
    public float waitTimeModifier;
    public float payModifier;
    public float relationValueModifier;
    public float otherCustomersModifier;
    public float timeParam;
    public int special;
    public int career;
    public int unlockMonth;
    public int unlockDay;
}
