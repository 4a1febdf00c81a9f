/*
 * Runs a paid mini-game. Confirming the start checks that the player has a ticket and money,
 * charges 100 money and one ticket, sets bWaitingForTigerMachineResult and opens BargainFrame with
 * its result reset to -1. TigerMachineWrapper polls that result each frame and then calls
 * DoBuyAfterBargain. That method turns a result of 0 to 3 into a reward of 0 to 300 and shows an
 * NPC line. The reward is paid and the wrapper refreshed only when that dialog is confirmed.
 */
using UnityEngine;
using Sandbox;

public class TigerMachineFrame : GUIFrame
{
    // global instance
    public static TigerMachineFrame Instance;
    public bool bWaitingForTigerMachineResult = false;       // 检查实际收到了返回
    public int bargainResult;
    private int reward;

    public TigerMachineFrame(int id)
        : base(id)
    {
        // Only the first constructed frame becomes Instance; any later one leaves it unchanged.
        if (Instance == null)
        {
            Instance = this;
        }

        // custom settings
        needBlurScene = false;
        haveShowAnimation = true;
        isModal = false;
        bFadeBeforeActive = false;

    }

    #region 事件
    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseTigerMachineMsg"), HandleBtnCloseMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnStartTigerMachineMsg"), HandleBtnStartMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseTigerMachineMsg"), HandleBtnCloseMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnStartTigerMachineMsg"), HandleBtnStartMsg);
    }


    #endregion

    #region 处理消息
    private void HandleBtnCloseMsg(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.TigerMachineFrame, false);
    }

    private void HandleBtnStartMsg(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }

        {
            UIUtil.ShowCommonDialog("开始游戏需要花费100元及1张入场券，继续么？", OnConfirmStart, null);
        }
    }

    /// <summary>
    /// Both checks run before anything is spent. If either the ticket or the money is short,
    /// nothing is charged and no game starts.
    /// </summary>
    private void OnConfirmStart()
    {
        DataSysUser user = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        if (!user.CheckTigerMachineTicket(1))
        {
            return;
        }
        if(!user.CheckEnoughMoney(100))
        {
            return;
        }

        user.CostMoney(100);
        user.CostTigerMachineTicket(1);        

        // 开始砍价
        bWaitingForTigerMachineResult = true;
        BargainFrame.instance.goalId = 32016;
        BargainFrame.instance.roleId = GameConfig.tigerMachineBossType;
        // Resetting the result to -1 keeps the wrapper's result >= 0 poll from reacting to a
        // result left over from an earlier game.
        BargainFrame.instance.result = -1;
        App.Game.GUIFrameMgr.Active(GUIFrameID.BargainFrame);
    }

    /// <summary>
    /// The result is read before BargainFrame is deactivated. It is copied into bargainResult, and
    /// the reward is kept in a field so the later confirm callback knows how much to pay.
    /// </summary>
    public void DoBuyAfterBargain()
    {
        bargainResult = BargainFrame.instance.result;
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.BargainFrame, false);

        
        string bossSays = "";
        reward = 0;
        // The results 0, 1, 2 and 3 give rewards of 0, 100, 200 and 300. Any other value leaves
        // the boss text empty and the reward at 0.
        if (bargainResult == 0)
        {   
            bossSays = "看来运气不够好啊，下次加油哦";
            reward = 0;
        }
        else if (bargainResult == 1)
        {
            bossSays = "凑齐1张，还可以，赚回100块";
            reward = 100;
        }
        if (bargainResult == 2)
        {
            bossSays = "凑齐2张，不错哦，这是200块，请收好";
            reward = 200;
        }

        if (bargainResult == 3)
        {
            bossSays = "这么6，你是不是作弊了？这是300块，你快点儿消失吧";
            reward = 300;
        }

        UIUtil.ShowNPCDialog(bossSays, GameConfig.tigerMachineBossType, OnConfirmBargainResult);
        // Clearing the flag stops the wrapper's Update from calling this method again on the next
        // frame.
        bWaitingForTigerMachineResult = false;

    }

    /// <summary>
    /// A zero reward pays nothing, but the wrapper is still refreshed so the ticket count updates.
    /// </summary>
    private void OnConfirmBargainResult()
    {
        if (reward > 0)
        {
            DataSysUser user = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
            user.MakeMoney(reward);
            user.viewUser.tigerMachineTodayRewards += reward;
        }
        CallWapperFunction("RefreshUI");
    }
    #endregion
}
