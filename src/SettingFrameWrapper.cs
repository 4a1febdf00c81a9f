/*
 * Settings panel where two buttons toggle block-only mode and the language. Each toggle refreshes
 * the check indicators and reloads the localised labels. A language change is also saved through
 * the user setting data system.
 */
using UnityEngine;

public class SettingFrameWrapper : GUIFrameWrapper
{
    public UILabel squareOnlyLabel;
    public UILabel languageLabel;
    public UILabel confirmBtnLabel;

    public UILabel set_square_only_confirm_indicator;
    public UILabel set_english_confirm_indicator;

    // Use this for initialization
    void Start()
    {
        OnChangeLanguage();
    }

    void OnChangeLanguage()
    {
        squareOnlyLabel.text = App.StringResCtrl.GetMutiText("mainUI_text_14");
        languageLabel.text = App.StringResCtrl.GetMutiText("mainUI_text_15");
        confirmBtnLabel.text = App.StringResCtrl.GetMutiText("mainUI_text_12");
    }

    public void SetSquareOnlyConfirm()
    {
        // Flips the global flag, so each press switches between on and off.
        BattleUtil.bBlockOnly = !BattleUtil.bBlockOnly;
        RefreshUI();
        OnChangeLanguage();
    }

    public void SetEnglishConfirm()
    {
        // Only lang_English and lang_CnZh are swapped. Any other language stays as it is.
        if (App.StringResCtrl.currentLanguage == StringLanguage.lang_English)
        {
            App.StringResCtrl.currentLanguage = StringLanguage.lang_CnZh;
        }
        else if (App.StringResCtrl.currentLanguage == StringLanguage.lang_CnZh)
        {
            App.StringResCtrl.currentLanguage = StringLanguage.lang_English;
        }

        DataSysUser user = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        DataSysUserSetting uSetting = App.Game.DataMgr.GetDataSys(DataSysID.UserSetting) as DataSysUserSetting;
        BuildState state = App.Game.GameStateMgr.ActiveState as BuildState;
        if (uSetting != null)
        {
            // Saved only when the setting data system exists. The user name and player character
            // are stored together with the new language.
            uSetting.SaveUserSetting(user.viewUser.name, state.mySetting.playerCharacter, App.StringResCtrl.currentLanguage, 1);
        }

        RefreshUI();
        OnChangeLanguage();
    }

    void RefreshUI()
    {
        set_square_only_confirm_indicator.enabled = BattleUtil.bBlockOnly;
        set_english_confirm_indicator.enabled = App.StringResCtrl.currentLanguage == StringLanguage.lang_English ? true : false;
    }
}
