/// <summary>
/// Base for every game state. Enter, Exit, Update, OnGUI and Release do nothing unless overridden.
/// The id is fixed at construction, and the owning manager is set through SetMgr and read back as
/// Mgr.
/// </summary>
public abstract class GameState
{
    public virtual void Enter(GameStateParam param)
    {}

    public virtual void Exit()
    {}

    private int id;
    private GameStateMgr mgr;

    public GameState(int id)
    {
        this.id = id;
    }

    public int ID
    {
        get{ return id; }
    }

    public virtual void Release()
    {} 

    public GameStateMgr Mgr
    {
        get{ return mgr; }
    }

    public virtual void Update()
    {}

    public virtual void OnGUI()
    {}

    internal void SetMgr(GameStateMgr gsm)
    {
        mgr = gsm;
    }

}
