/// <summary>
/// Reads one battle statistic for a level goal; v narrows it (a dish, ingredient or equipment id)
/// where the statistic is kept per type, and is ignored otherwise.
/// </summary>
public interface ParamGetter
{
    double Get(int v);
}
