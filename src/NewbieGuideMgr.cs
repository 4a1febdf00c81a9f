/*
 * Runs tutorial sequences in which each guide id maps, through NgDic, to an ordered list of
 * NewbieGuideBlock steps built by Init or InitNBG. ActiveGuides loads a sequence at once if none
 * is running, otherwise it remembers one id to run next; loading tries to start step 0
 * immediately. Update ticks the active step, and the static CheckNewbieGuide, fed the name of a
 * clicked or dragged object, calls NextStep when the active step's target or pass type matches.
 * NextStep moves past a step only while the game state equals that step's StateId. After the last
 * step, FinishWholeGuides records completion flags, saves for some ids, clears state and loads the
 * queued id.
 */
using System.Collections.Generic;

public class NewbieGuideMgr
{
    #region 信息
    /// <summary>
    /// Id of the loaded sequence; FinishWholeGuides resets it to 0, and ActiveGuides compares
    /// against it only while CurrentNewbieGuideList is non-null.
    /// </summary>
    public int CurrentNewbieGuideGid;
    /// <summary>
    /// False from SetCurrentGuides until FinishWholeGuides; while true, Update stops ticking the
    /// active step and NextStep does nothing.
    /// </summary>
    public bool IsCurrentNewbieGuideDone;
    /// <summary>
    /// Set to true each time SetCurrentGuides loads a sequence.
    /// </summary>
    public bool Force = false;
    /// <summary>
    /// One-slot queue filled by ActiveGuides while another sequence runs; a later request
    /// overwrites an earlier one, and 0 means nothing is queued. FinishWholeGuides consumes it.
    /// </summary>
    public int NextNewbieGuideGid;
    /// <summary>
    /// Step that has been started and not yet exited; null before step 0 starts and after
    /// FinishCurrentGuide.
    /// </summary>
    public NewbieGuideBlock ActiveNewbieGuide;
    /// <summary>
    /// The same list object stored in NgDic, not a copy; null means no sequence is loaded, which
    /// most checks here test first.
    /// </summary>
    public List<NewbieGuideBlock> CurrentNewbieGuideList;
    /// <summary>
    /// -1 means a sequence is loaded but no step has started, which is exactly what HasNewGuide
    /// checks; otherwise it indexes CurrentNewbieGuideList.
    /// </summary>
    public int ActiveIndex = -1;
    /// <summary>
    /// Guide id to ordered steps; every Init method refuses an id already present, logging an error
    /// and keeping the first list.
    /// </summary>
    public Dictionary<int, List<NewbieGuideBlock>> NgDic = new Dictionary<int, List<NewbieGuideBlock>>();
    /// <summary>
    /// When false, Update and ActiveGuides return at once; NextStep and CheckNewbieGuide do not
    /// look at it, so a loaded sequence can still be advanced by input.
    /// </summary>
    public bool bEnable = true;
    /// <summary>
    /// This flag and the ones below that FinishWholeGuides touches are set true when their guide id
    /// completes, together with the matching flag on the user data that is then saved.
    /// </summary>
    public bool bTakeOutNBPlayed = false;
    public bool bComboNBPlayed = false;
    public bool bDailyTaskPlayed = false;
    public bool bSkillIntroPlayed = false;
    public bool bPhonePlayed = false;
    public bool bBarginPlayed = false;
    public bool bCustomerQueuePlayed = false;
    /// <summary>
    /// Keyed by a small behaviour index; FinishWholeGuides writes keys 1, 5 and 2 for NGID52014,
    /// NGID52015 and NGID52017 and mirrors each into bNBG_Played_Behaviors at the same index.
    /// </summary>
    public Dictionary<int, bool> specialBehaviorNBGPlayed = new Dictionary<int, bool>();
    #endregion
    #region 方法


    /// <summary>
    /// Ticks the active step unless the sequence is marked done, then retries TryStartStep, which
    /// only acts while a loaded sequence still has ActiveIndex -1 (for example an empty list that
    /// could not start).
    /// </summary>
    public void Update()
    {
        if (!bEnable) { return; }
        if (!IsCurrentNewbieGuideDone)
        {
            if (ActiveNewbieGuide != null)
            {
                ActiveNewbieGuide.Update();
            }
        }
        TryStartStep();
    }

    /// <summary>
    /// Requests sequence gid. With nothing loaded it starts at once; with a different sequence
    /// running it is queued, replacing any earlier queued id; a request for the sequence already
    /// running is ignored. An id absent from NgDic is logged and dropped, so NgDic must be filled
    /// before any request.
    /// </summary>
    public void ActiveGuides(int gid)
    {
        if (!bEnable) { return; }
        if (NgDic.ContainsKey(gid))
        {
            if (CurrentNewbieGuideList == null)
            {
                SetCurrentGuides(gid);
            }
            else if (gid != CurrentNewbieGuideGid)
            {
                // Waits here until FinishWholeGuides of the running sequence picks it up.
                NextNewbieGuideGid = gid;
            }
        }
        else
        {
            Logger.LogError("错误！试图执行一个不存在的引导项：" + gid);
        }
    }

    /// <summary>
    /// Loads a sequence and resets progress. ActiveIndex is set to -1 before TryStartStep so
    /// HasNewGuide is true and NextStep activates step 0 right away; with an empty list NextStep
    /// returns early and ActiveIndex stays -1.
    /// </summary>
    private void SetCurrentGuides(int gid)
    {
        CurrentNewbieGuideGid = gid;
        CurrentNewbieGuideList = NgDic[gid];

        IsCurrentNewbieGuideDone = false;
        ActiveIndex = -1;
        Force = true;
        TryStartStep();
    }

    /// <summary>
    /// Starts step 0 only when a sequence is loaded and nothing has started yet; otherwise a no-op,
    /// so Update can call it every time.
    /// </summary>
    public void TryStartStep()
    {
        if (HasNewGuide)
        {
            NextStep();
        }
    }

    /// <summary>
    /// Advances the loaded sequence by one step. For a three-step list: ActiveIndex -1 activates
    /// step 0 regardless of game state; at 0 or 1, ActivateGuide(ActiveIndex + 1) runs only if the
    /// active step's StateId equals GameStateMgr.ActiveState.ID; at 2, the last index, the same
    /// check leads to FinishWholeGuides. When the states differ the call is silently ignored and
    /// the current step stays active.
    /// </summary>
    public void NextStep()
    {
        if (IsCurrentNewbieGuideDone)
        {
            return;
        }
        if (CurrentNewbieGuideList == null)
        {
            return;
        }
        // An empty list would make ActivateGuide(0) index past the end, so the sequence is left
        // unstarted.
        if (CurrentNewbieGuideList.Count == 0)
        {
            return;
        }

        // 第一个引导项
        if (ActiveIndex == -1)
        {
            ActivateGuide(0);
        }
        // 最后一个引导项
        else if (ActiveIndex == CurrentNewbieGuideList.Count - 1)
        {
            // The last step closes the whole sequence instead of moving on; with a state mismatch
            // the sequence stays open.
            if (ActiveNewbieGuide.StateId == App.Game.GameStateMgr.ActiveState.ID)
            {
                FinishWholeGuides();
            }
        }
        else
        {
            if (ActiveNewbieGuide.StateId == App.Game.GameStateMgr.ActiveState.ID)
            {
                ActivateGuide(ActiveIndex + 1);
            }
        }
    }

    /// <summary>
    /// Exits the previous step before assigning the new one, so at most one step is started at a
    /// time; activeIndex must lie within the list, which NextStep ensures.
    /// </summary>
    private void ActivateGuide(int activeIndex)
    {
        FinishCurrentGuide();
        ActiveIndex = activeIndex;
        ActiveNewbieGuide = CurrentNewbieGuideList[ActiveIndex];
        ActiveNewbieGuide.Start();

        Logger.LogNewbieGuide("active guide " + ActiveIndex + ", " + ActiveNewbieGuide.str_Comment);
    }

    #endregion

    #region 状态
    /// <summary>
    /// True between loading a sequence and starting its first step; TryStartStep uses it to decide
    /// whether to call NextStep.
    /// </summary>
    public bool HasNewGuide
    {
        get { return (CurrentNewbieGuideList != null && ActiveIndex == -1); }
    }
    /// <summary>
    /// True while a step is started; after FinishWholeGuides both fields are null, so this turns
    /// false.
    /// </summary>
    public bool IsDoingGuide
    {
        get
        {
            return (CurrentNewbieGuideList != null
                && ActiveNewbieGuide != null);
        }
    }
    /// <summary>
    /// Like IsDoingGuide, but only when the active step's PassType is ExclusiveClick.
    /// </summary>
    public bool IsDongGuideOfExclusiveClick
    {
        get
        {
            return (CurrentNewbieGuideList != null
                && ActiveNewbieGuide != null && ActiveNewbieGuide.PassType == (int)NGPassType.ExclusiveClick);
        }
    }
    /// <summary>
    /// Despite the name, this tests for PassType Drag.
    /// </summary>
    public bool IsDongGuideOfExclusiveDrag
    {
        get
        {
            return (CurrentNewbieGuideList != null
                && ActiveNewbieGuide != null && ActiveNewbieGuide.PassType == (int)NGPassType.Drag);
        }
    }
    #endregion

    #region 其他

    /// <summary>
    /// Copies the config's scenarioId into the step's StoryGid; a null Conf leaves the step
    /// unchanged, and Ng is dereferenced only when Conf is non-null.
    /// </summary>
    public void SetTextAndModel(NewbieGuideBlock Ng, GuideDetailConf Conf)
    {
        if (Conf != null)
        {
            Ng.StoryGid = Conf.scenarioId;
        }
    }

    // 结束当前正在执行的引导项
    private void FinishCurrentGuide()
    {
        // The reference is cleared after Exit, so a second call finds null and does nothing.
        if (ActiveNewbieGuide != null)
        {
            ActiveNewbieGuide.Exit();
            ActiveNewbieGuide = null;
        }
    }

    // 此系列引导项执行完毕
    public void FinishWholeGuides()
    {
        // For each listed guide id, sets the in-memory flag and the matching user-data flag and
        // saves the current slot straight away so completion is persisted; other ids finish
        // without saving. dataUser is fetched once and used only inside the matching branches.
        DataSysUser dataUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        if (CurrentNewbieGuideGid == NewbieGuideConst.NGID52011)
        {
            bTakeOutNBPlayed = true;
            dataUser.viewUser.bNBG_Played_Takeout = true;
            //本地保存
            SaveLoadMgr.SaveUserData(App.Game.currentSaveSlotId);
        }

        if (CurrentNewbieGuideGid == NewbieGuideConst.NGID52013)
        {
            bComboNBPlayed = true;
            dataUser.viewUser.bNBG_Played_Combo = true;
            //本地保存
            SaveLoadMgr.SaveUserData(App.Game.currentSaveSlotId);
        }
        if (CurrentNewbieGuideGid == NewbieGuideConst.NGID52014)
        {
            specialBehaviorNBGPlayed[1] = true;
            dataUser.viewUser.bNBG_Played_Behaviors[1] = true;
            //本地保存
            SaveLoadMgr.SaveUserData(App.Game.currentSaveSlotId);
        }
        if (CurrentNewbieGuideGid == NewbieGuideConst.NGID52015)
        {
            specialBehaviorNBGPlayed[5] = true;
            dataUser.viewUser.bNBG_Played_Behaviors[5] = true;
            //本地保存
            SaveLoadMgr.SaveUserData(App.Game.currentSaveSlotId);
        }
        if (CurrentNewbieGuideGid == NewbieGuideConst.NGID52017)
        {
            specialBehaviorNBGPlayed[2] = true;
            dataUser.viewUser.bNBG_Played_Behaviors[2] = true;
            //本地保存
            SaveLoadMgr.SaveUserData(App.Game.currentSaveSlotId);
        }
        if (CurrentNewbieGuideGid == NewbieGuideConst.NGID52012)
        {
            bDailyTaskPlayed = true;
            dataUser.viewUser.bNBG_Played_DailyTask = true;
            //本地保存
            SaveLoadMgr.SaveUserData(App.Game.currentSaveSlotId);
        }

        if (CurrentNewbieGuideGid == NewbieGuideConst.NGID52016)
        {
            bPhonePlayed = true;
            dataUser.viewUser.bNBG_Played_Phone = true;
            //本地保存
            SaveLoadMgr.SaveUserData(App.Game.currentSaveSlotId);
        }
        if (CurrentNewbieGuideGid == NewbieGuideConst.NGID52018)
        {
            bBarginPlayed = true;
            dataUser.viewUser.bNBG_Played_Bargin = true;
            SaveLoadMgr.SaveUserData(App.Game.currentSaveSlotId);
        }
        
        // 结束当前引导项
        FinishCurrentGuide();
        // The sequence is marked done and its list cleared before the queued id is handled, so
        // ActiveGuides below sees a null list and loads it at once rather than queueing it again.
        IsCurrentNewbieGuideDone = true;
        ActiveIndex = -1;
        // Logged before CurrentNewbieGuideGid is reset, so the line carries the finished id.
        Logger.LogNewbieGuide("@guideProgress" +CurrentNewbieGuideGid);
        // 清除引导项信息
        CurrentNewbieGuideList = null;
        CurrentNewbieGuideGid = 0;

        // The queued id is cleared after ActiveGuides returns, since SetCurrentGuides does not
        // touch it. If bEnable is false at this point, ActiveGuides returns early and the queued
        // id is dropped.
        if (NextNewbieGuideGid != 0)
        {
            ActiveGuides(NextNewbieGuideGid);
            NextNewbieGuideGid = 0;
        }
    }
    /// <summary>
    /// 判断是否需要触发新手引导
    /// </summary>
    /// <param name="name">被点击的游戏对象</param>
    /// <param name="pType">passType的值；为0时执行新手引导不用判断passType；反之，OnFinished方法把指定passType的引导项完结掉</param>
    public static bool CheckNewbieGuide(string name, int pType = 0)
    {
        // Any nonzero pType switches from name matching to pass-type matching.
        bool bTalkingTypeBG = pType != 0 ? true : false;       

        // Works on the shared App.Game.NewbieGuideMgr rather than on an instance, and does nothing
        // when no step is active.
        if (App.Game.NewbieGuideMgr.ActiveNewbieGuide != null)
        {
            // Matching uses Contains, so the clicked name only needs to be a substring of the
            // target: target "pages/page 1/bottom/bg" is matched by "bg" or "bottom/bg". A null
            // target never matches in this branch.
            string strTarget = App.Game.NewbieGuideMgr.ActiveNewbieGuide.mArrow.mNameTarget;

            if (!bTalkingTypeBG)
            {
                if (strTarget != null && strTarget.Contains(name))
                {
                    App.Game.NewbieGuideMgr.NextStep();
                    // True means NextStep was called, not that the step changed; NextStep ignores
                    // the call when the game state does not match.
                    return true;
                }
                else if (App.Game.NewbieGuideMgr.ActiveNewbieGuide.PassType == (int)NGPassType.Drag &&
                        App.Game.NewbieGuideMgr.ActiveNewbieGuide.dragTargetName.Contains(name))
                {
                    App.Game.NewbieGuideMgr.NextStep();
                    return true;
                }
            }
            else
            {
                // Here the pass type must equal pType exactly. A View step then advances whatever
                // name is given, a step with no target advances on any name, and otherwise the
                // target must contain name.
                int activePassType = App.Game.NewbieGuideMgr.ActiveNewbieGuide.PassType;

                if (activePassType == pType)
                {
                    if (activePassType == (int)NGPassType.View)
                    {
                        App.Game.NewbieGuideMgr.NextStep();
                        return true;
                    }

                    if (strTarget == null)
                    {
                        App.Game.NewbieGuideMgr.NextStep();
                        return true;
                    }
                    else if (strTarget != null && strTarget.Contains(name))
                    {
                        App.Game.NewbieGuideMgr.NextStep();
                        return true;
                    }
                }
            }
        }
        // Reached when no step is active or no rule matched.
        return false;
    }

    /// <summary>
    /// Builds a sequence from config rows, one step per row, so the order of detailConfs is the
    /// step order; the sixth SetParameters argument is empty here. An id already in NgDic is logged
    /// and the new rows are ignored.
    /// </summary>
    public void InitNBG(int Gid, List<GuideDetailConf> detailConfs)
    {
        if (NgDic.ContainsKey(Gid))
        {
            Logger.LogError("Error! Try to init newbie guide with id " + Gid + " which already exist");
            return;
        }
        List<NewbieGuideBlock> list = new List<NewbieGuideBlock>();
        foreach (GuideDetailConf conf in detailConfs)
        {
            NewbieGuideBlock nb = new NewbieGuideBlock();
            nb.SetParameters(conf.passType, conf.comment,conf.gameStateId, conf.nameTarget1, conf.scenarioId, "", conf.nameTarget2);
            list.Add(nb);
        }
        NgDic.Add(Gid, list);
    }

    /// <summary>
    /// Registers eleven built-in sequences under fixed ids 52001 to 52011. The builders read
    /// scenario ids through App.Game.GDHolder, so that holder must be loaded first; a second call
    /// logs one error per id and changes nothing.
    /// </summary>
    public  void Init()
    {
        InitNBGTest(52001);
        InitNBGTest2(52002);
        InitNBGTest3(52003);
        InitJianbingTutorial(52004);
        InitNewGameTutorial(52005);
        InitTotorialOfFirstDayLevel(52006);
        InitSecondDayMainUITutorial(52007);
        InitThirdDayMainUITutorial(52008);
        InitFouthMainUITutorial(52009);
        InitFifthDayMainUITutorial(52010);
        InitTotorialOfTakeOutOrder(52011);
    }
    /// <summary>
    /// One Talking step in ST_BUILDING whose target is a full UI path; its scenario id comes from
    /// row (Gid, 1).
    /// </summary>
    private void InitNBGTest(int Gid)
    {
        if (NgDic.ContainsKey(Gid))
        {
            Logger.LogError("Error! Try to init newbie guide with id " + Gid + " which already exist");
            return;
        }
        List<NewbieGuideBlock> list = new List<NewbieGuideBlock>();
        NewbieGuideBlock nb = new NewbieGuideBlock();
        GuideDetailConf conf = App.Game.GDHolder.GetGuideDetailConf(Gid,1);
        nb.SetParameters((int)NGPassType.Talking, "Test_step1",GameStateID.ST_BUILDING, "ReviewCompanyUIFrame(Clone)/BtnInstructions", conf.scenarioId, "", "");
        list.Add(nb);              
        NgDic.Add(Gid, list);
    }

    /// <summary>
    /// A single Click step in the battle state, passed by clicking an object whose name the target
    /// contains.
    /// </summary>
    private void InitNBGTest2(int Gid)
    {
        if (NgDic.ContainsKey(Gid))
        {
            Logger.LogError("Error! Try to init newbie guide with id " + Gid + " which already exist");
            return;
        }
        List<NewbieGuideBlock> list = new List<NewbieGuideBlock>();
        NewbieGuideBlock nb = new NewbieGuideBlock();
        GuideDetailConf conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 1);
        nb.SetParameters((int)NGPassType.Click, "Test_step1", GameStateID.ST_BATTLE, "豆浆机", conf.scenarioId, "", "");
        list.Add(nb);

        NgDic.Add(Gid, list);
    }

    /// <summary>
    /// A single ExclusiveClick step with an empty target.
    /// </summary>
    private void InitNBGTest3(int Gid)
    {
        if (NgDic.ContainsKey(Gid))
        {
            Logger.LogError("Error! Try to init newbie guide with id " + Gid + " which already exist");
            return;
        }
        List<NewbieGuideBlock> list = new List<NewbieGuideBlock>();
        NewbieGuideBlock nb = new NewbieGuideBlock();
        GuideDetailConf conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 1);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step1", GameStateID.ST_BUILDING, "", conf.scenarioId, "", "");
        list.Add(nb);

        NgDic.Add(Gid, list);
    }

    /// <summary>
    /// Thirteen battle-state steps. Rows 1 to 12 supply scenario ids, alternating ExclusiveClick
    /// steps with empty targets and Click or Drag steps naming objects. A View step at list
    /// position 1 uses scenario 0 and fetches no row, so from list index 2 onward the index equals
    /// the row number.
    /// </summary>
    private void InitJianbingTutorial(int Gid)
    {
        if (NgDic.ContainsKey(Gid))
        {
            Logger.LogError("Error! Try to init newbie guide with id " + Gid + " which already exist");
            return;
        }
        List<NewbieGuideBlock> list = new List<NewbieGuideBlock>();
        NewbieGuideBlock nb = new NewbieGuideBlock();
        GuideDetailConf conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 1);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step1", GameStateID.ST_BATTLE, "", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        // Advances through CheckNewbieGuide only when called with the View pass type, whatever
        // name is passed.
        nb.SetParameters((int)NGPassType.View, "RestoreGame1", GameStateID.ST_BATTLE, "",0, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 2);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step2", GameStateID.ST_BATTLE, "", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 3);
        nb.SetParameters((int)NGPassType.Click, "Test_step3", GameStateID.ST_BATTLE, "面糊", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 4);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step4", GameStateID.ST_BATTLE, "", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 5);
        nb.SetParameters((int)NGPassType.Click, "Test_step5", GameStateID.ST_BATTLE, "鸡蛋", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 6);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step6", GameStateID.ST_BATTLE, "", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 7);
        nb.SetParameters((int)NGPassType.Click, "Test_step7", GameStateID.ST_BATTLE, "葱花", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 8);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step8", GameStateID.ST_BATTLE, "", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 9);
        // Drag steps take the dragged object as the target and a second object name as the last
        // argument, the slot InitNBG fills from nameTarget2.
        nb.SetParameters((int)NGPassType.Drag, "Test_step9", GameStateID.ST_BATTLE, "煎饼鏊子", conf.scenarioId, "", "Dish Container 1");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 10);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step10", GameStateID.ST_BATTLE, "", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 11);
        nb.SetParameters((int)NGPassType.Drag, "Test_step11", GameStateID.ST_BATTLE, "煎饼", conf.scenarioId, "", "小美");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 12);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step12", GameStateID.ST_BATTLE, "", conf.scenarioId, "", "");
        list.Add(nb);
        NgDic.Add(Gid, list);
    }

    /// <summary>
    /// Two building-state steps: an ExclusiveClick step with no target, then a Click on btn_start.
    /// </summary>
    private void InitNewGameTutorial(int Gid)
    {
        if (NgDic.ContainsKey(Gid))
        {
            Logger.LogError("Error! Try to init newbie guide with id " + Gid + " which already exist");
            return;
        }
        List<NewbieGuideBlock> list = new List<NewbieGuideBlock>();
        NewbieGuideBlock nb = new NewbieGuideBlock();
        GuideDetailConf conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 1);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step1", GameStateID.ST_BUILDING, "", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 2);
        nb.SetParameters((int)NGPassType.Click, "Test_step２", GameStateID.ST_BUILDING, "btn_start", conf.scenarioId, "", "");
        list.Add(nb);

        NgDic.Add(Gid, list);
    }

    /// <summary>
    /// Twelve battle-state steps from rows 1 to 10, with JustExec "wait" steps at list positions 4
    /// and 8 that use scenario 0 and fetch no row. So list index 0 uses row 1, index 5 uses row 5
    /// and index 9 uses row 8.
    /// </summary>
    private void InitTotorialOfFirstDayLevel(int Gid)
    {
        if (NgDic.ContainsKey(Gid))
        {
            Logger.LogError("Error! Try to init newbie guide with id " + Gid + " which already exist");
            return;
        }
        List<NewbieGuideBlock> list = new List<NewbieGuideBlock>();
        NewbieGuideBlock nb = new NewbieGuideBlock();
        GuideDetailConf conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 1);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step1", GameStateID.ST_BATTLE,
            "Background/OperationArea/fg", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 2);
        nb.SetParameters((int)NGPassType.Click, "Test_step２", GameStateID.ST_BATTLE, "红茶茶叶", conf.scenarioId, "", "");
        list.Add(nb);
        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 3);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step3", GameStateID.ST_BATTLE, "", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 4);
        nb.SetParameters((int)NGPassType.Click, "Test_step4", GameStateID.ST_BATTLE, "杯子", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        // Wait steps carry no target and no scenario.
        nb.SetParameters((int)NGPassType.JustExec, "wait", GameStateID.ST_BATTLE, "", 0, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 5);
        nb.SetParameters((int)NGPassType.Click, "Test_step5", GameStateID.ST_BATTLE, "红茶茶底", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 6);
        nb.SetParameters((int)NGPassType.Drag, "Test_step6", GameStateID.ST_BATTLE,
            "semi_20383001000000000000000000000000", conf.scenarioId, "", "Dish Container 1");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 7);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step7", GameStateID.ST_BATTLE, "", conf.scenarioId, "", "");
        list.Add(nb);
        nb = new NewbieGuideBlock();
        nb.SetParameters((int)NGPassType.JustExec, "wait", GameStateID.ST_BATTLE, "", 0, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 8);
        // Even an exclusive step can carry a target; with pType 0, CheckNewbieGuide matches it by
        // substring like any other.
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step8", GameStateID.ST_BATTLE,
            "顾客/BubbleTea(Clone)/dishBoard/bg", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 9);
        nb.SetParameters((int)NGPassType.Drag, "Test_step9", GameStateID.ST_BATTLE,
            "红茶", conf.scenarioId, "", "顾客");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 10);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step10", GameStateID.ST_BATTLE, "", conf.scenarioId, "", "");
        list.Add(nb);

        NgDic.Add(Gid, list);
    }

    /// <summary>
    /// Same two-step shape as InitNewGameTutorial.
    /// </summary>
    private void InitSecondDayMainUITutorial(int Gid)
    {
        if (NgDic.ContainsKey(Gid))
        {
            Logger.LogError("Error! Try to init newbie guide with id " + Gid + " which already exist");
            return;
        }
        List<NewbieGuideBlock> list = new List<NewbieGuideBlock>();
        NewbieGuideBlock nb = new NewbieGuideBlock();
        GuideDetailConf conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 1);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step1", GameStateID.ST_BUILDING, "", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 2);
        nb.SetParameters((int)NGPassType.Click, "Test_step２", GameStateID.ST_BUILDING, "btn_start", conf.scenarioId, "", "");
        list.Add(nb);

        NgDic.Add(Gid, list);
    }
    /// <summary>
    /// Ten building-state steps from rows 1 to 8, with wait steps at list positions 2 and 4. The
    /// two Talking steps (rows 4 and 6) carry targets that CheckNewbieGuide matches by substring
    /// when called with the Talking pass type or with none.
    /// </summary>
    private void InitThirdDayMainUITutorial(int Gid)
    {
        if (NgDic.ContainsKey(Gid))
        {
            Logger.LogError("Error! Try to init newbie guide with id " + Gid + " which already exist");
            return;
        }
        List<NewbieGuideBlock> list = new List<NewbieGuideBlock>();
        NewbieGuideBlock nb = new NewbieGuideBlock();
        GuideDetailConf conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 1);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step1", GameStateID.ST_BUILDING, "", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 2);
        nb.SetParameters((int)NGPassType.Click, "Test_step２", GameStateID.ST_BUILDING, "btn_shop", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        nb.SetParameters((int)NGPassType.JustExec, "wait", GameStateID.ST_BUILDING, "", 0, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 3);
        nb.SetParameters((int)NGPassType.Click, "Test_step 3", GameStateID.ST_BUILDING, "pages/page 1/bottom/bg", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        nb.SetParameters((int)NGPassType.JustExec, "wait", GameStateID.ST_BUILDING, "", 0, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 4);
        nb.SetParameters((int)NGPassType.Talking, "Test_step 4", GameStateID.ST_BUILDING, "teapot", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 5);
        nb.SetParameters((int)NGPassType.Click, "Test_step 5", GameStateID.ST_BUILDING, "btn_orange/bg", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 6);
        nb.SetParameters((int)NGPassType.Talking, "Test_step 6", GameStateID.ST_BUILDING, "ShopKitchenUI(Clone)/TopArea/ResBar(Clone)/bar_bg/returnBtn", conf.scenarioId, "", "");
        list.Add(nb);
        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 7);
        nb.SetParameters((int)NGPassType.Click, "Test_step 7", GameStateID.ST_BUILDING, "top/btn_close", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 8);
        nb.SetParameters((int)NGPassType.Click, "Test_step 8", GameStateID.ST_BUILDING, "btn_start", conf.scenarioId, "", "");
        list.Add(nb);

        NgDic.Add(Gid, list);
    }

    /// <summary>
    /// Seven building-state steps that use rows 1 to 5 and then 7, with a wait step at list
    /// position 2.
    /// </summary>
    private void InitFouthMainUITutorial(int Gid)
    {
        if (NgDic.ContainsKey(Gid))
        {
            Logger.LogError("Error! Try to init newbie guide with id " + Gid + " which already exist");
            return;
        }
        List<NewbieGuideBlock> list = new List<NewbieGuideBlock>();
        NewbieGuideBlock nb = new NewbieGuideBlock();
        GuideDetailConf conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 1);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step1", GameStateID.ST_BUILDING, "", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 2);
        nb.SetParameters((int)NGPassType.Click, "Test_step２", GameStateID.ST_BUILDING, "btn_shop", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        nb.SetParameters((int)NGPassType.JustExec, "wait", GameStateID.ST_BUILDING, "", 0, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 3);
        nb.SetParameters((int)NGPassType.Click, "Test_step 3", GameStateID.ST_BUILDING, "tabs/tab4", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 4);
        nb.SetParameters((int)NGPassType.Click, "Test_step 4", GameStateID.ST_BUILDING, "cmdItem 1", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 5);
        nb.SetParameters((int)NGPassType.Click, "Test_step 5", GameStateID.ST_BUILDING, "top/btn_close", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 7);
        nb.SetParameters((int)NGPassType.Click, "Test_step 7", GameStateID.ST_BUILDING, "btn_start", conf.scenarioId, "", "");
        list.Add(nb);

        NgDic.Add(Gid, list);
    }

    /// <summary>
    /// Thirteen building-state steps that use rows 1 to 10 and then 12, with wait steps at list
    /// positions 2 and 4.
    /// </summary>
    private void InitFifthDayMainUITutorial(int Gid)
    {
        if (NgDic.ContainsKey(Gid))
        {
            Logger.LogError("Error! Try to init newbie guide with id " + Gid + " which already exist");
            return;
        }
        List<NewbieGuideBlock> list = new List<NewbieGuideBlock>();
        NewbieGuideBlock nb = new NewbieGuideBlock();
        GuideDetailConf conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 1);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step1", GameStateID.ST_BUILDING, "", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 2);
        nb.SetParameters((int)NGPassType.Click, "Test_step２", GameStateID.ST_BUILDING, "btn_shop", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        nb.SetParameters((int)NGPassType.JustExec, "wait", GameStateID.ST_BUILDING, "", 0, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 3);
        nb.SetParameters((int)NGPassType.Click, "Test_step 3", GameStateID.ST_BUILDING, "pages/page 1/bottom/bg", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        nb.SetParameters((int)NGPassType.JustExec, "wait", GameStateID.ST_BUILDING, "", 0, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 4);
        nb.SetParameters((int)NGPassType.Click, "Test_step 4", GameStateID.ST_BUILDING, "juiceMaker", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 5);
        nb.SetParameters((int)NGPassType.Click, "Test_step 5", GameStateID.ST_BUILDING, "btn_orange/bg", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 6);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step 6", GameStateID.ST_BUILDING, "", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 7);
        nb.SetParameters((int)NGPassType.Click, "Test_step 7", GameStateID.ST_BUILDING, "ShopKitchenUI(Clone)/TopArea/ResBar(Clone)/bar_bg/returnBtn", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 8);
        nb.SetParameters((int)NGPassType.Click, "Test_step 8", GameStateID.ST_BUILDING, "tabs/tab2", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 9);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step 9", GameStateID.ST_BUILDING, "", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 10);
        nb.SetParameters((int)NGPassType.Click, "Test_step 10", GameStateID.ST_BUILDING, "top/btn_close", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 12);
        nb.SetParameters((int)NGPassType.Click, "Test_step 12", GameStateID.ST_BUILDING, "btn_start", conf.scenarioId, "", "");
        list.Add(nb);

        NgDic.Add(Gid, list);
    }

    /// <summary>
    /// Eight battle-state steps from rows 1 to 7, with a wait step at list position 4. The order
    /// follows InitTotorialOfFirstDayLevel's first seven steps, but the drag at row 6 names the
    /// take-out screen as its second object.
    /// </summary>
    private void InitTotorialOfTakeOutOrder(int Gid)
    {
        if (NgDic.ContainsKey(Gid))
        {
            Logger.LogError("Error! Try to init newbie guide with id " + Gid + " which already exist");
            return;
        }
        List<NewbieGuideBlock> list = new List<NewbieGuideBlock>();
        NewbieGuideBlock nb = new NewbieGuideBlock();
        GuideDetailConf conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 1);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step1", GameStateID.ST_BATTLE,
            "Background/takeOutScreen/BubbleTakeOut(Clone)/dishBoard/bg", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 2);
        nb.SetParameters((int)NGPassType.Click, "Test_step２", GameStateID.ST_BATTLE, "红茶茶叶", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 3);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step3", GameStateID.ST_BATTLE, "", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 4);
        nb.SetParameters((int)NGPassType.Click, "Test_step4", GameStateID.ST_BATTLE, "杯子", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        nb.SetParameters((int)NGPassType.JustExec, "wait", GameStateID.ST_BATTLE, "", 0, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 5);
        nb.SetParameters((int)NGPassType.Click, "Test_step5", GameStateID.ST_BATTLE, "红茶茶底", conf.scenarioId, "", "");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 6);
        nb.SetParameters((int)NGPassType.Drag, "Test_step6", GameStateID.ST_BATTLE,
            "semi_20383001000000000000000000000000", conf.scenarioId, "", "Background/takeOutScreen");
        list.Add(nb);

        nb = new NewbieGuideBlock();
        conf = App.Game.GDHolder.GetGuideDetailConf(Gid, 7);
        nb.SetParameters((int)NGPassType.ExclusiveClick, "Test_step7", GameStateID.ST_BATTLE, "", conf.scenarioId, "", "");
        list.Add(nb);

        NgDic.Add(Gid, list);
    }
    #endregion
}
