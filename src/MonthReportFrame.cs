/*
 * Shows the end-of-month report for the current shop and advances the month when it is closed.
 * MonthReportWrapper fills its labels once in Start, from the build state's current shop and the
 * world's last date. MonthReportFrame handles the close button: it calls OnMonthPassed, hides
 * itself and brings back the main screen.
 */
using UnityEngine;
using Sandbox;

public class MonthReportFrame : GUIFrame
{
    public MonthReportFrame(int id)
        : base(id)
    {

        needBlurScene = false;
        haveShowAnimation = true;
        isModal = false;
        bFadeBeforeActive = false;
    }

    void HandleBtnCloseMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // The month advances before the report hides and before the main screen returns.
        DataSysUser userSys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        userSys.OnMonthPassed();

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.MonthReportFrame);

        // Opened by "NextMonthMsg", the report closed the main screen, which comes back now.
        if (!App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame))
            App.Game.GUIFrameMgr.Active(GUIFrameID.MainUIFrame);
        // The buttons are shown whether or not the main screen was just reopened.
        MainUIFrame.Instance.ShowButtons(true);
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseMsg"), HandleBtnCloseMsg);
    }
    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseMsg"), HandleBtnCloseMsg);
    }
}

// 以下为月报告界面
public class MonthReportWrapper : MonoBehaviour
{
    public UILabel shopNameLabel;
    public UILabel monthLabel;
    public UILabel totalIncomeLabel;
    public UILabel totalCostLabel;
    public UILabel profitLabel;
    public UILabel pointLabel;
    public UILabel reputationLabel;

    void Start()
    {
        // Start needs BuildState to be the active state; otherwise state is null and the label
        // lines throw.
        BuildState state = App.Game.GameStateMgr.ActiveState as BuildState;
        shopNameLabel.text = state.currentShop.name;
        monthLabel.text = "第" + App.Game.World.lastDate_year + "年" + App.Game.World.lastDate_month + "月";
        totalIncomeLabel.text = "店铺月收入：$" + state.currentShop.thisMonthIncome;
        totalCostLabel.text = "店铺月支出：$" + state.currentShop.thisMonthDebt;

        // Profit is income minus debt and can be negative. For example, 500 minus 320 gives 180.
        int m_profit = state.currentShop.thisMonthIncome - state.currentShop.thisMonthDebt;
        profitLabel.text = "店铺月利润：$" + m_profit;
        pointLabel.text = "店铺评定点数：" + state.currentShop.pointsCurMonth;
        reputationLabel.text = "店铺声望：" + state.currentShop.reputation;
    }
}
