/*
 * Shows a newbie-guide step over a target transform. ShowUI stores the guide block, the target and
 * its scenario config, then activates the frame. Active then calls RefreshUI, which may call
 * PauseGame on a battle depending on the block, and asks the wrapper to clip the background around
 * the target. Dialogue clicks advance the wrapper's talk. DeActive calls PauseGame on a paused
 * battle and shows the main buttons unless the shop browser is open.
 */
using UnityEngine;

public class NBGuideFrame : GUIFrame
{
    public static NBGuideFrame Instance = null;
    public ScenarioConfig StoryConfig;
    public int storyID;
    public NewbieGuideBlock nbGuide;
    private Transform Target = null;

    public NBGuideFrame(int id)
        : base(id)
    {
        isModal = false;
        // Every constructed frame overwrites Instance, so the latest one wins.
        Instance = this;
        needBlurScene = false;     
        haveShowAnimation = false;
        haveFXAfterShown = false;

    }             

    public override void Active()
    {
        base.Active();

        RefreshUI(Target);
    }

    public override void DeActive()
    {
        base.DeActive();
        BattleState bs = App.Game.GameStateMgr.ActiveState as BattleState;
        // PauseGame is called only while the battle reports being paused.
        if (bs != null && bs.IsPause())
            bs.PauseGame();

        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame) && !App.Game.GUIFrameMgr.IsActive(GUIFrameID.ShopBrowserFrame))
            MainUIFrame.Instance.ShowButtons(true);
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("OnNBGDialogueClick"), HandleOnNBGDialogueClick);        
    }
    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("OnNBGDialogueClick"), HandleOnNBGDialogueClick);
    }

    void RefreshUI(Transform target)
    {
        // Reads Instance.nbGuide, which ShowUI must set first. Both branches act only when StateId
        // is 6. PassType 10 calls PauseGame on a paused battle; any other PassType calls it on a
        // running one.
        if (Instance.nbGuide.PassType == 10)
        {
            if (Instance.nbGuide.StateId == 6)
            {
                BattleState bs = App.Game.GameStateMgr.ActiveState as BattleState;
                if (bs != null && bs.IsPause())
                    bs.PauseGame();
            }
        }
        else
        {
            if (Instance.nbGuide.StateId == 6)
            {
                BattleState bs = App.Game.GameStateMgr.ActiveState as BattleState;
                if (bs != null && !bs.IsPause())
                    bs.PauseGame();
            }
        }
        CallWapperFunction("UpdateBgClip", target);
    }

    public void ShowUI(Transform curTarget, NewbieGuideBlock ng)
    {
        // The fields are set before activation because Active reads Target and nbGuide.
        nbGuide = ng;
        Target = curTarget;
        storyID = nbGuide.StoryGid;
        StoryConfig = App.Game.GDHolder.ScenarioConfMgr.QueryConfig(storyID);
        App.Game.GUIFrameMgr.Active(GUIFrameID.NBGuideFrame);
    }

    public void HideUI()
    {
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.NBGuideFrame);
    }

    void HandleOnNBGDialogueClick(GUIMsg msg)
    {
        if (!IsActive)
            return;

        CallWapperFunction("NextTalk", null);
    }
}
