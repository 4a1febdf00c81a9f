/// <summary>
/// Passes only when every Condition in the array passes and stops at the first failure; an empty
/// array passes.
/// </summary>
public class Conditions
{
    public int id;
    public Condition[] conditions;

    internal bool Pass()
    {
        Condition[] array = this.conditions;
        for (int i = 0; i < array.Length; i++)
        {
            Condition condition = array[i];
            if (!condition.Pass())
            {
                return false;
            }
        }
        return true;
    }
}
