/*
 * A debug panel that fills its input fields from live game values in Start and writes a field back
 * into the game when that field's handler runs. Each handler reads the field's text with int.Parse
 * or float.Parse and assigns the result to one of four places: the user's company cash, the
 * character's skill list, a static GameConfig timing, or the current world effect. The money and
 * skill handlers read ds_user, which only Start sets, so Start has to run before either of them.
 */
using UnityEngine;

public class DebugToolWrapper : MonoBehaviour
{
    public MyUIInput input_money;
    public MyUIInput input_addSkill;
    public MyUIInput input_customerBasicWaitDuration;
    public MyUIInput input_totalTimeForDailyMode;
    public MyUIInput input_customerBasicWaitDurationInQueue;
    public MyUIInput input_WEAdditionalCustomerFlow;
    public MyUIInput input_WECustomerBehavior;

    DataSysUser ds_user;

    // Use this for initialization
    void Start()
    {
        ds_user = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // The money field starts at "100", not at the current cash, so applying it unchanged sets
        // cash to 100.
        input_money.value = "100";
        input_addSkill.value = "";
        input_customerBasicWaitDuration.value = GameConfig.customerBasicWaitDuration.ToString();
        input_totalTimeForDailyMode.value = GameConfig.totalTimeForDailyMode.ToString();
        input_customerBasicWaitDurationInQueue.value = GameConfig.customerBasicWaitDurationInQueue.ToString();

        input_WEAdditionalCustomerFlow.value = App.Game.World.currentWorldEffect.additionalCustomerFlow.ToString();
        input_WECustomerBehavior.value = App.Game.World.currentWorldEffect.customerSpecialBehaviorPossibilityThreshold.ToString();
        

    }

    public void OnInputMoney()
    {
        Logger.Log("new money: " + input_money.value);
        // int.Parse throws on empty or non-numeric text, so no assignment happens in that case;
        // text "250" sets cash to 250.
        ds_user.viewUser.myCompany.cash = int.Parse(input_money.value);
    }

    public void OnInputAddSkill()
    {
        // The field starts empty in Start, so applying it without typing an ID throws here before
        // any check runs.
        int newSkill = int.Parse(input_addSkill.value);

        // An ID that has no skill config is rejected with a toast, and the skill list stays
        // unchanged.
        if (App.Game.GDHolder.GetSkillConfig(newSkill) == null)
        {
            UIUtil.ShowToast("无效的技能ID");
            return;
        }

        // The Contains check keeps each skill ID in the list at most once; a repeat only shows a
        // different toast.
        if (ds_user.viewUser.myCharacter.skills.Contains(newSkill) == false)
        {
            ds_user.viewUser.myCharacter.skills.Add(newSkill);
            UIUtil.ShowToast("修改成功");
        }
        else
        {
            UIUtil.ShowToast("已经拥有该技能");
        }
    }

    public void OnInputCustomerBasicWaitDuration()
    {
        GameConfig.customerBasicWaitDuration = int.Parse(input_customerBasicWaitDuration.value);
        UIUtil.ShowToast("修改成功");
    }

    public void OnInputTotalTimeForDailyMode()
    {
        GameConfig.totalTimeForDailyMode = int.Parse(input_totalTimeForDailyMode.value);
        UIUtil.ShowToast("修改成功");
    }

    public void OnInputCustomerBasicWaitDurationInQueue()
    {
        GameConfig.customerBasicWaitDurationInQueue = int.Parse(input_customerBasicWaitDurationInQueue.value);
        UIUtil.ShowToast("修改成功");
    }


    public void OnChangeWEAdditionalFlow()
    {
        App.Game.World.currentWorldEffect.additionalCustomerFlow = float.Parse(input_WEAdditionalCustomerFlow.value);
        UIUtil.ShowToast("修改成功");
    }

    public void OnChangeWECustomeSpecialBehavior()
    {
        // The threshold is parsed as an integer, so text such as "0.5" throws here, while the flow
        // field above accepts decimals through float.Parse.
        App.Game.World.currentWorldEffect.customerSpecialBehaviorPossibilityThreshold = int.Parse(input_WECustomerBehavior.value);
        UIUtil.ShowToast("修改成功");
    }
}
