/// <summary>
/// Evaluates one numeric test. A ParamGetter reads a battle statistic, chosen by valueForGetter, as
/// the left value, and the chosen comparator checks it against a fixed right value. LoadParamGetter
/// maps a performance type to the getter that reads it, and Conditions combines several of these
/// tests.
/// </summary>
public class Condition
{
    public enum Comparator
    {
        equal,//=
        notEqual,//!=
        bigger,//>
        smaller,//<
        biggerEqual,//>=
        smallerEqual,//<=
    }

    private ParamGetter paramGetter;
    public int valueForGetter;
    /// <summary>
    /// Each Pass() call overwrites this with the getter's latest reading, so it holds the last
    /// value tested.
    /// </summary>
    public double valueLeft;
    public double valueRight;
    private Comparator comparator;
    
    public Condition(ParamGetter getter, int vForGetter, double right, Comparator comparator)
    {
        this.paramGetter = getter;
        valueForGetter = vForGetter;
        valueRight = right;
        this.comparator = comparator;
    }

    public bool Pass()
    {
        valueLeft = paramGetter.Get(valueForGetter);
        return Pass(valueLeft, valueRight);
    }

    /// <summary>
    /// Equal and notEqual use exact double equality; with left 3 and right 3, biggerEqual passes
    /// and bigger fails.
    /// </summary>
    internal bool Pass(double leftValue, double rightValue)
    {
        double a = leftValue;
        double b = rightValue;
        switch (this.comparator)
        {
            case Condition.Comparator.equal:
                return a == b;
            case Condition.Comparator.notEqual:
                return a != b;
            case Condition.Comparator.bigger:
                return a > b;
            case Condition.Comparator.smaller:
                return a < b;
            case Condition.Comparator.biggerEqual:
                return a >= b;
            case Condition.Comparator.smallerEqual:
                return a <= b;
            // A comparator value outside the listed ones never passes.
            default:
                return false;
        }
    }

    /// <summary>
    /// Any type without a case returns null, and Pass() calls Get on the getter it was built with,
    /// so a null getter cannot be evaluated.
    /// </summary>
    public static ParamGetter LoadParamGetter(InstanceConfig.InstancePerformanceType type)
    {
        ParamGetter originalGetter = null;
        switch (type)
        {
            case InstanceConfig.InstancePerformanceType.IPT_CustomersServed:
                originalGetter = new CustomerServedGetter();
                break;
            case InstanceConfig.InstancePerformanceType.IPT_AngryCustomers:
                originalGetter = new CustomerAngryGetter();
                break;
            // The dish, ingredient and equipment getters use valueForGetter as a type id; the
            // others ignore it.
            case InstanceConfig.InstancePerformanceType.IPT_DishCompleted:
                originalGetter = new DishCompletedGetter();
                break;
            case InstanceConfig.InstancePerformanceType.IPT_IngedientUsed:
                originalGetter = new IngredientUsedGetter();
                break;
            case InstanceConfig.InstancePerformanceType.IPT_EquipUsed:
                originalGetter = new EquipUsedGetter();
                break;
            case InstanceConfig.InstancePerformanceType.IPT_CoinsMade:
                originalGetter = new TotalPaidMoneyGetter();
                break;
            case InstanceConfig.InstancePerformanceType.IPT_DishesBurned:
                originalGetter = new DishesBurnedGetter();
                break;
        }

        return originalGetter;
    }
}
