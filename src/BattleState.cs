/*
 * Runs the in-battle game state. Enter installs a battle operation manager and creates or reuses a
 * BattleMgr with a LevelStatics tracker, subscribing to its start and finish events. Update then
 * counts LoadTime down before closing the switching screen, placing the camera and putting the
 * battle into its prepare status, and afterwards forwards a scaled delta to BattleMgr each frame
 * unless paused. PreparePlayback goes through the same prepare path, but seeds the random
 * generator from a decoded replay instead of the clock; IsPlayingPlayBack carries that choice into
 * PrepareBattle. Exit tears down the manager and writes world and user data to the current save
 * slot.
 */
using System;
using UnityEngine;

public class BattleState : GameState
{
    public enum BattleType
    {
        BattleType_Challenge,
        BattleType_Daily,
        BattleType_Daily_ReEnter,
        BattleType_Tutorial,
        BattleType_Normal,
    }


    public float LoadTime;

    public GameObject MainCamGo = null;
    private bool bFirstFight = true;
    private BattleMgr myBattleMgr;
    private LevelStatics myStatics;
    private float CurrentBattleSpeed = 1;
    /// <summary>
    /// Static, so it outlives the state object; ReEnterDaily rewrites Daily into Daily_ReEnter.
    /// </summary>
    public static BattleState.BattleType currentBattleType;
    public static PBViewShop currentShop;

    public static string dailyReEnterInstance_name;
    /// <summary>
    /// Set by a restart of a business day: InitInstance loads the instance named in
    /// dailyReEnterInstance_name instead of making a new one and moving the world on a day again.
    /// </summary>
    public static bool IsRestartingDaily = false;
    public static int challengeInstanceID = 0;


    bool bPaused = false;
    float lastFrameRealTime = 0;

    public static bool IsPlayingPlayBack = false;
    public static int CurSeed = 0;

    public static BattleState Instance;

    public BattleMgr MyBattleMgr
    {
        get { return myBattleMgr; }
    }

    public LevelStatics MyStatics
    {
        get { return myStatics; }
    }

    public BattleState(int id) : base(id)
    {
        // The static Instance always points at the most recently constructed BattleState.
        Instance = this;
    }

    public override void Enter(GameStateParam param)
    {
        Logger.Log("battle State Begin...");

        OperationMgr bom = new BattleOperationMgr();
        App.Game.LogicSceneMgr.SetOpMgr(bom);

        InitBattleEngine();
        bPaused = false;
        bFirstFight = true;

        LoadTime = 0.5f;

        App.SndMgr.PlayBkMusic("snd_bgm_battle");
    }

    void InitBattleEngine()
    {
        if (myBattleMgr == null)
        {
            myBattleMgr = new BattleMgr();
        }

        // A fresh LevelStatics is bound to the current manager on every Enter.
        myStatics = new LevelStatics(myBattleMgr);

        AddEventListener();
    }

    void AddEventListener()
    {
        myBattleMgr.OnStart += new BattleMgr.RunHandler(this.OnStart);
        myBattleMgr.OnFinish += new BattleMgr.RunHandler(this.OnFinish);
    }

    void RemoveEventListener()
    {
        // Removing newly built delegates works because delegate equality compares target and
        // method, so these match the handlers added in AddEventListener.
        myBattleMgr.OnStart -= new BattleMgr.RunHandler(this.OnStart);
        myBattleMgr.OnFinish -= new BattleMgr.RunHandler(this.OnFinish);
    }

    void OnStart()
    {
        // Each battle start wipes the statistics, so counts never carry over from a previous
        // fight.
        myStatics.Clear();
    }

    private void OnFinish()
    {
        // Clearing the flag at finish makes the next ordinary PrepareBattle pick a fresh
        // clock-based seed.
        BattleState.IsPlayingPlayBack = false;
    }

    public void PreparePlayback()
    {
        DataSysPlayBackData playbackDs = (App.Game.DataMgr.GetDataSys(DataSysID.PlayBack) as DataSysPlayBackData);
        PlaybackData pd = playbackDs.LoadPlayBackData();
        // With no stored playback, the method logs and returns before touching the manager or any
        // flag.
        if (pd == null)
        {
            Logger.LogRed("Error:playBackData is null");
            return;
        }
        // Turns a daily battle into a re-entry of its current instance before the manager is
        // cleared, so the replay runs in that same instance.
        ReEnterDaily(myBattleMgr);
        myBattleMgr.DoClear();
        bFirstFight = false;

        Replay re = PlaybackUtils.Decode(pd);
        myBattleMgr.PrepareReplay(re);


        // close result frame
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.BattleResultFrame,false);


        // Set before PrepareBattle so that PrepareBattle skips its clock seed and keeps the replay
        // seed set just below.
        IsPlayingPlayBack = true;

        MyBattleMgr.CurBattleRandom.SetRandomSeed(re.RandomSeed);

        Logger.LogYellow("PrepareBattle! time scale " + Time.timeScale + " seed " + MyBattleMgr.CurBattleRandom.GetRandomSeed());

        PrepareBattle();

    }

    /// <summary>
    /// A business day replayed is re-entered from its saved instance, the
    /// way a past day is, so the world does not move on a day and the same customers come in the same order.
    /// </summary>
    public static void ReEnterDaily(BattleMgr mgr)
    {
        // Only Daily is changed, so a second call sees Daily_ReEnter and does nothing; every other
        // type is left as it is.
        if (currentBattleType == BattleType.BattleType_Daily)
        {
            currentBattleType = BattleType.BattleType_Daily_ReEnter;
            dailyReEnterInstance_name = mgr.CurInstance.name;
        }
    }

    void ReadyToShow()
    {
        (App.Game.GameStateMgr.GetState(GameStateID.ST_SWITCHING) as SwitchingState).ManulCloseDone();
        SwitchingUIFrame.Instance.FadeOut();
        UIUtil.EnableUIBg(false);
        InitCam();
        UIUtil.LightenScreenByScreenAnim();
        PrepareBattle();
    }

    public override void Exit()
    {
        Logger.Log("battle State exit...");

        IsPlayingPlayBack = false;
        myBattleMgr.Exit();
        App.Game.GUIFrameMgr.DeActive (GUIFrameID.BattleUIFrame, false);

        RemoveEventListener();

        // Unsubscribed first, then dropped; the next Enter builds a new manager, and Update's null
        // check skips ticking until then.
        myBattleMgr = null;

        // Every exit from battle saves both world and user data to the active slot.
        SaveLoadMgr.SaveWorld(App.Game.currentSaveSlotId);
        SaveLoadMgr.SaveUserData(App.Game.currentSaveSlotId);
    }

    GameObject FindMainCameraGo()
    {
        return GameObject.Find("Main Camera");
    }

    void InitCam()
    {
        MainCamGo = FindMainCameraGo();
        Vector3 pos = Vector3.zero;
        // Height over width, e.g. 2400x1200 gives 2.0, which takes the 0.429/1.271 position, and
        // 1920x1080 gives 1.78, which takes the last branch; both non-tall branches use the same
        // position.
        float asp = (1.0f * Screen.height / Screen.width);
        if (asp >= 2)
        { //IPhoneX
            if (asp < 2.01f)
            {
                pos = new Vector3(0, 0.429f, 1.271f);
            }
            else
            {
                pos = new Vector3(0, 0.508f, 0.97f);
            }
        }
        else
        {
            if (asp < 1.4f)
            {// 4/3 
                pos = new Vector3(0, 0.31f, 1.7f);
            }
            else
            {
                pos = new Vector3(0, 0.31f, 1.7f);
            }
        }

        MainCamGo.transform.position = pos;
    }

    void PrepareBattle()
    {
        myBattleMgr.SetStatus(BattleMgr.BattleStatus.BattleStatus_Prepare);

        if (BattleState.IsPlayingPlayBack == false)
        {
            // The seed is the hash of the current date-time text, so it changes with the clock,
            // and it is kept in CurSeed.
            CurSeed = UnityEngine.Animator.StringToHash(DateTime.Now.ToString());
            MyBattleMgr.CurBattleRandom.SetRandomSeed(CurSeed);

            Logger.LogYellow("PrepareBattle! time scale " + Time.timeScale + " seed " + MyBattleMgr.CurBattleRandom.GetRandomSeed());

       }
    }

    public override void Update()
    {
        // The countdown runs even while paused; ReadyToShow fires once, on the frame LoadTime
        // crosses zero, and is not reached again.
        if (LoadTime > 0)
        {
            LoadTime -= Time.deltaTime;
            if (LoadTime <= 0)
            {
                ReadyToShow();
            }
        }


        if (bPaused == true)
        {
            return;
        }


        // Battle time is frame time times CurrentBattleSpeed, e.g. 0.016 s at speed 1 stays 0.016
        // s.
        float dt = Time.deltaTime * CurrentBattleSpeed;


        if (myBattleMgr != null)
        {
            myBattleMgr.Update(dt);
            return;
        }
    }


    public void PauseGame()
    {
        // Toggles pause; only on resuming is the real clock time stored in lastFrameRealTime.
        bPaused = !bPaused;
        MyBattleMgr.Pause(bPaused);
        if (bPaused == false)
        {
            lastFrameRealTime = App.TimeClock.TimeSinceStart;
        }

    }

    /// <summary>
    /// Sets pause to the given value, and still calls Pause and stamps the time when the value is
    /// unchanged.
    /// </summary>
    public void PauseGame(bool bPause)
    {
        bPaused = bPause;
        MyBattleMgr.Pause(bPaused);
        if (bPaused == false)
        {
            lastFrameRealTime = App.TimeClock.TimeSinceStart;
        }
    }

    public bool IsPause()
    {
        return bPaused;
    }
}
