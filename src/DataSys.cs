/// <summary>
/// Base of every data system; DataSysMgr keeps one of each, keyed by its id.
/// </summary>
public abstract class DataSys
{
    private int id;

    public DataSys(int id)
    {
        this.id = id;
    }

    public int ID
    {
        get { return id; }
    }
}
