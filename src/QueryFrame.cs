/*
 * Runs a questionnaire screen whose state lives in three static fields shared with QueryWrapper.
 * Active loads all questions, resets the index and marks every answer unanswered, and the wrapper
 * shows the questions and records choices. Next is refused until the shown question has an answer.
 * Both closing paths end with a dialog whose confirmation clears game data and returns to login
 * through the loading state.
 */
using System.Collections.Generic;
using UnityEngine;

public class QueryFrame : GUIFrame
{
	public static List<QueryConfig> allQuestions = new List<QueryConfig>();

	/// <summary>
	/// Number of questions shown so far; QueryWrapper raises it after showing each one, so the
	/// current question is curQuizId - 1.
	/// </summary>
	public static int curQuizId;

	public static List<int> answers = new List<int>();

	public QueryFrame(int id) : base(id)
	{
		this.needBlurScene = false;
		this.haveShowAnimation = false;
		this.isModal = false;
		this.bFadeBeforeActive = false;
	}

	public override void Active()
	{
		base.Active();
		QueryFrame.allQuestions = App.Game.GDHolder.GetAllQueryQuestions();
		QueryFrame.curQuizId = 0;
		QueryFrame.answers.Clear();
		// One -1 per question marks it unanswered; three questions give [-1, -1, -1].
		for (int i = 0; i < QueryFrame.allQuestions.Count; i++)
		{
			QueryFrame.answers.Add(-1);
		}
	}

	internal override void RegisterHandlers(GUIMsgMgr mgr)
	{
		base.RegisterHandlers(mgr);
		mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleBtnCloseMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("BtnTryCloseMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleTryCloseMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("BtnNextMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleBtnNextMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("selectAnswer"), new GUIMsgMgr.GUIMsgHandler(this.HandleSelectAnswerMsg));
	}

	internal override void UnRegisterHandlers(GUIMsgMgr mgr)
	{
		base.UnRegisterHandlers(mgr);
		mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleBtnCloseMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("BtnTryCloseMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleTryCloseMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("BtnNextMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleBtnNextMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("selectAnswer"), new GUIMsgMgr.GUIMsgHandler(this.HandleSelectAnswerMsg));
	}

	private void HandleBtnCloseMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		// The upload runs as a coroutine on the wrapper, so the dialog appears without waiting for
		// it.
		QueryWrapper.instance.UploadAnswers();
		UIUtil.ShowCommonDialog("十分感谢！期待您继续关注本作。即将返回启动页", new CommonDlg.ProcessConfirm(this.OnProcessConfirm));
	}

	private void HandleTryCloseMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		UIUtil.ShowCommonDialog("那么，期待您继续关注本作。即将返回启动页", new CommonDlg.ProcessConfirm(this.OnProcessConfirm));
	}

	private void OnProcessConfirm()
	{
		DataSysFact.Clear(App.Game.DataMgr);
		(App.Game.GameStateMgr.ActiveState as BuildState).Release();
		App.Game.GUIFrameMgr.DeActive(GUIFrameID.QueryFrame, false);
		App.Game.GameStateMgr.PushWaitingState(GameStateID.ST_LOGIN, new LoginStateParam());
		App.Game.GameStateMgr.SwitchTo(GameStateID.ST_LOADING, new LoadingStateParam("loading", GameStateID.ST_LOGIN, true));
	}

	private void HandleBtnNextMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		// Example: with curQuizId 2 the shown question is index 1, and if answers[1] is still -1
		// the toast is shown instead of advancing.
		if (QueryFrame.answers[QueryFrame.curQuizId - 1] < 0)
		{
			UIUtil.ShowToast("请点击选择答案");
			return;
		}
		base.CallWapperFunction("ShowNextQuestion", null);
	}

	private void HandleSelectAnswerMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		QuickParamMsg quickParamMsg = msg as QuickParamMsg;
		// _int is the answer index, which RefreshAnswer colours and stores.
		base.CallWapperFunction("RefreshAnswer", quickParamMsg._int);
	}
}
