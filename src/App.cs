using UnityEngine;

/// <summary>
/// The start component the first scene carries. It keeps its object across scene loads, creates
/// the managers reached through App.*, then builds and drives the Game every frame.
/// </summary>
public class App : MonoBehaviour
{
    public static App Instance;
    public static Game Game;
    public static StringResCtrl StringResCtrl;
    public static Clock TimeClock;
    public static SndMgr SndMgr;
    public static ResMgr ResourceMgr;
    public static InputMgr InputMgr;
    public static BundleChecksumMgr BundleChecksumMgr;
    public static WWWFileMgr WWWFileMgr;
    public static LevelMgr LevelMgr;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        StringResCtrl = new StringResCtrl();
        TimeClock = new Clock();
        SndMgr = new SndMgr(gameObject);
        // The resource manager sets the bundle and local paths, which the checksum manager reads.
        ResourceMgr = new ResMgr();
        InputMgr = new InputMgr();
        BundleChecksumMgr = new BundleChecksumMgr();
        BundleChecksumMgr.Start();
        WWWFileMgr = new WWWFileMgr();
        LevelMgr = new LevelMgr();

        // Game is assigned before its Start, because loading the config and entering the first
        // state reach back through App.Game.
        Game = new Game();
        Game.Start();
    }

    void Update()
    {
        TimeClock.Update();
        InputMgr.Update();
        WWWFileMgr.Update();
        LevelMgr.Update();
        Game.Update();
    }

    void LateUpdate()
    {
        Game.LateUpdate();
    }

    void OnApplicationQuit()
    {
        if (Game != null)
        {
            Game.ShutDown();
        }
    }
}
