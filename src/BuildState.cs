/*
 * Runs the shop-building state. Enter installs the build operation manager, loads or creates user
 * settings, loads the player's company and current shop from user data once, sets up the camera AI
 * and weather, and opens either the main UI or the instance browser. Update counts LoadTime down
 * to close the switching screen and ticks the company every frame. Release drops the cached
 * settings, company and shop so that a later Enter reloads them. SwitchToBattleState starts a
 * fan-style switch into the battle scene, which the battle state closes itself.
 */
using System.Collections.Generic;
using UnityEngine;

internal class BuildStateParam : GameStateParam
{}

public class BuildState : GameState
{
    public float LoadTime = 0.5f;
    public GameObject MainCamGo = null;
    public weatherController weatherMgr = null;
    public enum BuildingMode
    {
        create,
        translate,
        normal
    }

    public BuildingMode mode;
    public static int needToOpenFrameId;
    public static int needToOpenFrameParam = -1;
    public bool NeedSaveLocalBuildingData = true;
    public PBUserSetting mySetting;
    private Company playerCompany;
    private Character playerCharacter;
    private Transform camSlotsTrans = null;

    public PBViewShop currentShop;

    public BuildState(int id) : base(id)
    {
        mode = BuildingMode.normal;
        NeedSaveLocalBuildingData = true;
    }

    public override void Enter(GameStateParam param)
    {
        Logger.Log("Building State Begin...");

        OperationMgr bom = new BuildOperationMgr();
        App.Game.LogicSceneMgr.SetOpMgr(bom);
        GetUserSettingData();
        UIDebugger.UpdateUIDebugString("", 1);
        LoadTime = 0.5f;
        UIUtil.EnableUIBg(true);
        // Must run before InitGUI, which reads currentShop to choose the background texture.
        GetPlayerDynamicData();
        InitCam();
        InitGUI();

        // Leaves camSlotsTrans null when the scene has no CamSlots object.
        GetCamSlots();

        // check if any functionality should be unlocked
        DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        dataSysUser.CheckGameFunctionalities();
    }

    void GetCamSlots()
    {
        GameObject go = GameObject.Find("CamSlots");
        if (go == null)
            return;

        camSlotsTrans = go.transform;
    }

    /// <summary>
    /// Looks up a child named slot plus the index, e.g. 2 gives slot2; it needs GetCamSlots to have
    /// found CamSlots, and it returns null when there is no such child.
    /// </summary>
    public Transform GetCamSlot(int index)
    {
        string name = "slot" + index;
        return camSlotsTrans.Find(name);
    }

    public Company PlayerCompany
    {
        get { return playerCompany; }
    }

    public void RefreshPlayerCharacter()
    {
        CreatePlayerCharacter();
        
    }

    public Character PlayerCharacter
    {
        get { return playerCharacter; }
    }

    void CreatePlayerCharacter()
    {
        if (GameObject.Find("CharacterSlot") == null)
        {
            Logger.LogError("create player character failed!");
            return;
        }
    }

    void GetPlayerDynamicData()
    {
        // Company data loads only once per cache; Release clears playerCompany so that it loads
        // again.
        if (playerCompany != null)
            return;

        playerCompany = new Company();



        DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // User data is read from the save slot only when no character is loaded yet, and the
        // newbie-guide flags are copied from it.
        if (dataSysUser.viewUser.myCharacter == null)
        {
            SaveLoadMgr.LoadUserData(App.Game.currentSaveSlotId);

            App.Game.NewbieGuideMgr.bTakeOutNBPlayed = dataSysUser.viewUser.bNBG_Played_Takeout;
            App.Game.NewbieGuideMgr.bComboNBPlayed = dataSysUser.viewUser.bNBG_Played_Combo;
            App.Game.NewbieGuideMgr.bDailyTaskPlayed = dataSysUser.viewUser.bNBG_Played_DailyTask;
            App.Game.NewbieGuideMgr.bSkillIntroPlayed = dataSysUser.viewUser.bNBG_Played_Skill;
            App.Game.NewbieGuideMgr.bPhonePlayed = dataSysUser.viewUser.bNBG_Played_Phone;
            App.Game.NewbieGuideMgr.bBarginPlayed = dataSysUser.viewUser.bNBG_Played_Bargin;
            // Every configured behaviour id is first reset to false, then overwritten with its
            // saved value; saved ids that are not in the config are ignored.
            App.Game.NewbieGuideMgr.specialBehaviorNBGPlayed.Clear();
            List<CustomerSpecialBehaviorConfig> cfgs = App.Game.GDHolder.GetAllCustomerBehaviorCfg();
            foreach (CustomerSpecialBehaviorConfig c in cfgs)
                App.Game.NewbieGuideMgr.specialBehaviorNBGPlayed.Add(c.id, false);
            foreach (CustomerSpecialBehaviorConfig c in cfgs)
            {
                bool played = false;
                // When the saved map has no entry for the id, TryGetValue leaves played false.
                dataSysUser.viewUser.bNBG_Played_Behaviors.TryGetValue(c.id, out played);
                App.Game.NewbieGuideMgr.specialBehaviorNBGPlayed[c.id] = played;
            }
        }


        playerCompany.Data = dataSysUser.viewUser.myCompany;
        // The shop data system counts down the queued instructions of the shops in its list.
        DataSysShop dataSysShop = App.Game.DataMgr.GetDataSys(DataSysID.Shop) as DataSysShop;
        foreach (PBViewShop viewShop in playerCompany.Data.allShops)
            dataSysShop.UpdateShop(viewShop);
        // currentShopIdx must be a valid index into allShops, or this lookup throws.
        PBViewShop shop = dataSysUser.viewUser.myCompany.allShops[dataSysUser.viewUser.myCompany.currentShopIdx];
        currentShop = shop;
    }

    void ReadyToShow()
    {
        (App.Game.GameStateMgr.GetState(GameStateID.ST_SWITCHING) as SwitchingState).ManulCloseDone();
    }

    void GetUserSettingData()
    {
        // Settings load only while the cache is empty.
        if (mySetting == null)
        {
            DataSysUserSetting dataSysUserSetting = App.Game.DataMgr.GetDataSys(DataSysID.UserSetting) as DataSysUserSetting;
            if (dataSysUserSetting != null)
                mySetting = dataSysUserSetting.LoadUserSetting();

            // With no saved settings, a random character is saved under the default name player01
            // with the current language, then read back.
            if (mySetting == null)
            {
                PBViewCharacter selfCharactor = BattleUtil.CreateRandomCharacterDisc();
                
                dataSysUserSetting.SaveUserSetting("player01",
                    selfCharactor,
                    App.StringResCtrl.currentLanguage,
                    1);
                mySetting = dataSysUserSetting.LoadUserSetting();
            }
        }

        // Applies the settings: the user's display name, the string language and the scene
        // background id.
        if( mySetting != null)
        {
            (App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser).viewUser.name = mySetting.name;
            App.StringResCtrl.currentLanguage = mySetting.languageId;
            BattleUtil.sceneBgId = mySetting.sceneBgId;
        }
    }

    public override void Exit()
    {
        // Leaving hides the main UI and fades the switching frame in for the next scene.
        App.Game.GUIFrameMgr.DeActive (GUIFrameID.MainUIFrame, false);
        SwitchingUIFrame.Instance.FadeIn ();

    }

    public override void Release()
    {
        base.Release();
        // Clearing these lets GetUserSettingData and GetPlayerDynamicData reload on the next
        // Enter.
        mySetting = null;
        playerCompany = null;
        currentShop = null;
    }

    GameObject FindCgCameraGo()
    {
        return GameObject.Find("CGCamera");
    }

    GameObject FindMainCameraGo()
    {
        return GameObject.Find("Main Camera");
    }

    void InitCam()
    {
        MainCamGo = FindMainCameraGo();

        // The main camera must carry a weatherController, which takes the world's current weather.
        weatherMgr = MainCamGo.GetComponent<weatherController>();
        weatherMgr.SetWeather(App.Game.World.currentWeatherType);

        App.Game.LogicSceneMgr.Camera.UnityCamera = MainCamGo.GetComponent<Camera>();
        NormalCamAIParam param = new NormalCamAIParam();
        param.positon = MainCamGo.transform.localPosition;
        param.rotation = MainCamGo.transform.localRotation;
        param.near = App.Game.LogicSceneMgr.Camera.UnityCamera.nearClipPlane;
        param.far = App.Game.LogicSceneMgr.Camera.UnityCamera.farClipPlane;
        param.middleSize = 30.0f;
        param.AutoMoveSpeed = 30.0f;
        param.moveSpeed = 2.5f;
        param.movingIn = false;
        // The normal camera AI is activated and then updated with the same parameters; rotateFlag
        // is set on it afterwards.
        App.Game.LogicSceneMgr.Camera.ActiveCameraAI((int)CameraID.Camera_Normal, param);
        App.Game.LogicSceneMgr.Camera.UpdateCameraAI((int)CameraID.Camera_Normal, param);
        (App.Game.LogicSceneMgr.Camera.CameraAI as NormalCamAI).rotateFlag = 1;

        // Height over width: 1334x750 gives 1.78, so z is -1.7; 1024x768 gives 1.33, so z is
        // -5.16; 2.0 or more gives z -4.37.
        float asp = (1.0f * Screen.height / Screen.width);
        Vector3 pos = Vector3.zero;

        if (asp >= 2)
        {
            pos = new Vector3(0.2f, 5.92f, -4.37f);
        }
        else 
        {
            if (asp < 1.4f)
            {
                pos = new Vector3(0.2f, 5.92f, -5.16f);
            }
            else
            {
                pos = new Vector3(0.2f, 5.92f, -1.7f);
                //iphone 4s
            }
        }

        // Positions the camera through Camera.main, the camera tagged MainCamera, not through the
        // MainCamGo found by name.
        Camera.main.gameObject.transform.position = pos;
    }

    void InitGUI()
    {
        // When a CG is needed, no frame is opened here.
        if (App.Game.bNeedCG == false)
        {
            // A selected instance config opens the instance browser instead of the main UI.
            if (InstancesBrowserFrame.Instance.SelectedInstanceConfig == null)
            {
                App.Game.GUIFrameMgr.Active(GUIFrameID.MainUIFrame);
                MainUIFrame.Instance.NormalState();

                //bg
                string typestr = currentShop.type + "";
                Texture tex = (Texture)Resources.Load("Sprites/" + typestr + "/shop_bg", typeof(Texture));
                GameObject goBG = GameObject.Find("shop_bg");
                if (goBG != null)
                    goBG.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", tex);
            }
            else
            {
                App.Game.GUIFrameMgr.Active(GUIFrameID.InstanceBrowserFrame);

            }
        }
    }

    public override void OnGUI()
    {
      
    }

    void OpenCachedFrame()
    {

    }
    public override void Update()
    {
        if (LoadTime > 0)
        {
            LoadTime -= Time.deltaTime;
            if (LoadTime <= 0)
            {
                ReadyToShow();
            }
        }

        // The company ticks every frame, whether or not the load countdown has finished.
        if (playerCompany != null)
        {
            playerCompany.Update();
        }
    }

    public static void SwitchToBattleState()
    {
        SwitchingStateParam parm = new SwitchingStateParam();
        // Battles always load this one scene; bManualClose leaves the switch open until
        // BattleState.ReadyToShow closes it.
        parm.TargetSceneName = "ShopLevelType1Daily";
        parm.TargetSceneGameStateID = GameStateID.ST_BATTLE;
        parm.TargetSceneParam = new BattleStateParam();
        parm.Style = SwitchingStateParam.SwitchingStyle.Fan;
        parm.bManualClose = true;
        App.Game.GameStateMgr.SwitchTo(GameStateID.ST_SWITCHING, parm);
    }
}
