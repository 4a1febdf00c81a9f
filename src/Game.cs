/*
 * Owns the game's manager objects and drives their lifecycle. Start creates and starts the state,
 * logic-scene, GUI, data and design managers, then builds the game states and enters the boot
 * state. Update and LateUpdate tick the managers each frame, and ShutDown stops them. It is a
 * plain class rather than a MonoBehaviour, so Unity sends it no messages and these methods must be
 * called from elsewhere.
 */
using UnityEngine;
public class Game
{
    private GUIFrameMgr guiFrameMgr = new GUIFrameMgr();
    private DataSysMgr dataControl = new DataSysMgr();

    private GameDesignHolder gameDesignHolder = new GameDesignHolder();
    private NewbieGuideMgr newbieGuildMgr = new NewbieGuideMgr();

    private EventMgr eventMgr = new EventMgr();
    private Sandbox.World world = new Sandbox.World();
	

    public bool bNeedCG;
    public int currentSaveSlotId;

    private GameStateMgr gameStMgr;
    private LogicSceneMgr logicSceneMgr;
    private CubePrefabMgr cubePrefabMgr;

    void InitState()
    {
        // Must follow the creation of gameStMgr in Start; the state factory is given the manager
        // before SwitchTo enters ST_BOOT with a fresh ViewOthersStateParam.
        GameStateFactory.Build(gameStMgr);

        ViewOthersStateParam initStateData = new ViewOthersStateParam();
        gameStMgr.SwitchTo(GameStateID.ST_BOOT, initStateData);
    }


    public void Start()
    {
        gameStMgr = new GameStateMgr();
        gameStMgr.Start();

        logicSceneMgr = new LogicSceneMgr();
        logicSceneMgr.Start();

        guiFrameMgr.Start();

        cubePrefabMgr = new CubePrefabMgr();

        dataControl.Start();

        gameDesignHolder.Start();
        InitState();
    }

    public void LateUpdate()
    {
        logicSceneMgr.LateUpdate( );
    }

    public void Update()
    {
        guiFrameMgr.Update();
        gameStMgr.Update();
        logicSceneMgr.Update();
        dataControl.Update();

        eventMgr.Update();
        newbieGuildMgr.Update();
    }


    public void ShutDown()
    {
        // The null checks let ShutDown run even when Start never ran or stopped partway, since the
        // state and scene managers are only assigned there.
        if (gameStMgr != null)
        {
            gameStMgr.ShutDown();
        }
        if( logicSceneMgr != null)
        {
            logicSceneMgr.ShutDown();
        }
        if (guiFrameMgr != null)
        {
            guiFrameMgr.Shutdown();
        }
        if( dataControl != null)
        {
            dataControl.Shutdown();
        }
        if( gameDesignHolder != null)
        {
            gameDesignHolder.Shutdown();
        }
        if( eventMgr != null)
        {
            eventMgr.Shutdown();
        }
    }

    public LogicSceneMgr LogicSceneMgr
    {
        get { return logicSceneMgr; }
    }

    public GameStateMgr GameStateMgr
    {
        get { return gameStMgr; }
    }

    public CubePrefabMgr CubePrefabMgr
    {
        get { return cubePrefabMgr; }
    }

    public GUIFrameMgr GUIFrameMgr
    {
        get { return guiFrameMgr; }
    }

    public Sandbox.World World
    {
        get
        {
            return world;
        }
        set
        {
            world = value;
        }
    }

    public Market Market
    {
        // Reads through the current World, so replacing World through its setter changes which
        // Market is returned.
        get { return world.MarketPlace; }
    }

    public DataSysMgr DataMgr
    {
        get
        {
            return dataControl;
        }
    }

    public GameDesignHolder GDHolder
    {
        get { return gameDesignHolder; }
    }

    public NewbieGuideMgr NewbieGuideMgr
    {
        get { return newbieGuildMgr; }
    }

    public EventMgr EventMgr
    {
        get { return eventMgr; }
    }
}
