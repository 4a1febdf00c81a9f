/*
 * Plays queued world events from App.Game.World.currentWorldEvents one at a time. ShowWorldEvent
 * takes the head of the queue, picks its scenario config from the effect parameter used by that
 * effect type, and removes it. Each SpeedUpDialog call either shows the next scenario line or
 * moves on to the next event. An empty queue closes the frame. currentEvt, scCfg, stepId and
 * bCompletedDialog are shared by all of these steps.
 */
using System;
using UnityEngine;
using Sandbox;

public class WorldEventWrapper : MonoBehaviour
{
    public UILabel dialogLabel;
    public roleImageNGUINew roleLeft;             // 自己形象
    public roleImageNGUINew roleRight;            // 另外一个人形象

    public GameObject dialogGroup;
    public GameObject nameGroup;
    public UILabel nameLabel;

    public UISprite evtImage;
    public UILabel evtName;

    // 显示控制
    private bool roleLeftVisible;
    private bool roleRightVisible;

    private int scenarioId;
    private int stepId;
    private ScenarioConfig scCfg;

    private bool bCompletedDialog;

    private Sandbox.Character dialogRoleC1;
    private Sandbox.Character dialogRoleC2;

    private WorldEventConfig currentEvt;

    /// <summary>
    /// Start loads the first event and shows its first line at once. An event without a scenario
    /// shows the event image with the dialog group hidden.
    /// </summary>
    void Start()
    {
        roleLeft.ShowName(false);
        roleRight.ShowName(false);

        roleLeft.gameObject.SetActive(roleLeftVisible);
        roleRight.gameObject.SetActive(roleRightVisible);

        dialogLabel.text = "";

        evtName.text = "";

        ShowWorldEvent();

        // 进入显示对话
        if (scCfg != null)
        {
            evtImage.enabled = false;
            SpeedUpDialog();
        }
        else
        {
            evtImage.enabled = true;
            dialogGroup.SetActive(false);
        }
    }

    void ShowWorldEvent()
    {
        Logger.Log("ShowWorldEvent");
        // 检查事件队列是否为空
        if (App.Game.World.currentWorldEvents.Count == 0)
        {
            // The frame is closed and the previous event's state is left as it was.
            App.Game.GUIFrameMgr.DeActive(GUIFrameID.WorldEventFrame);
            return;
        }

        currentEvt = App.Game.World.currentWorldEvents[0];

        // ScenarioLines is read with keys starting at 1.
        stepId = 1; // 从第一句开始
        scCfg = null;
        // 根据事件配置解析所需展示内容
        if (currentEvt.effectType == (int)WorldEventConfig.EEffectType.ChatWorldEvent)
        {
            // Each effect type keeps the scenario id in a different parameter: param1 for chat,
            // param3 for ingredient shortage and trendy ingredient, and param2 for step-time
            // change, friend and stranger events.
            scCfg = App.Game.GDHolder.ScenarioConfMgr.QueryConfig(currentEvt.effectParam1);
        }
        else if (currentEvt.effectType == (int)WorldEventConfig.EEffectType.AddResource)
        {
        }
        else if (currentEvt.effectType == (int)WorldEventConfig.EEffectType.IngredientShortageEvent)
        {
            evtImage.enabled = true;
            evtName.text = currentEvt.name;
            scCfg = App.Game.GDHolder.ScenarioConfMgr.QueryConfig(currentEvt.effectParam3);
        }
        else if (currentEvt.effectType == (int)WorldEventConfig.EEffectType.IngredientStepTimeChange)
        {
            evtImage.enabled = true;
            evtName.text = currentEvt.name;
            scCfg = App.Game.GDHolder.ScenarioConfMgr.QueryConfig(currentEvt.effectParam2);
        }
        else if (currentEvt.effectType == (int)WorldEventConfig.EEffectType.FriendEvent ||
        currentEvt.effectType == (int)WorldEventConfig.EEffectType.StrangerConsultEvent)
        {
            scCfg = App.Game.GDHolder.ScenarioConfMgr.QueryConfig(currentEvt.effectParam2);
        }
        else if (currentEvt.effectType == (int)WorldEventConfig.EEffectType.TrendyIngredientInceasedEvent)
        {
            if (currentEvt.effectParam1 == 1) // 感染盲盒事件
            {
                evtImage.enabled = false;
                scCfg = App.Game.GDHolder.ScenarioConfMgr.QueryConfig(currentEvt.effectParam3);
            }
            else
            {
                evtImage.enabled = false;
                scCfg = App.Game.GDHolder.ScenarioConfMgr.QueryConfig(currentEvt.effectParam3);
            }
        }

        // A type with no scenario, such as AddResource, leaves scCfg null. The dialog then counts
        // as complete, so the next SpeedUpDialog moves straight on to the next event.
        bCompletedDialog = (scCfg == null);

        // The event is removed only after its fields have been read. currentEvt still refers to it
        // while its lines are shown.
        App.Game.World.currentWorldEvents.RemoveAt(0);
    }

    /// <summary>
    /// This is the one entry point for advancing: it shows another line, or it loads the next event
    /// once the current one is done.
    /// </summary>
    void SpeedUpDialog()
    {
        if (!bCompletedDialog)
        {
            StartShowNext();
        }
        else
        {
            // 继续下一个事件
            ShowWorldEvent();
        }
    }

    /// <summary>
    /// An empty name hides the name group instead of showing an empty label.
    /// </summary>
    void SetName(string str)
    {
        if (str.Length == 0)
        {
            if (nameGroup.activeSelf)
            {
                nameGroup.SetActive(false);
            }
            return;
        }

        if (!nameGroup.activeSelf)
        {
            nameGroup.SetActive(true);

        }
        nameLabel.text = str;
    }

    void StartShowNext()
    {
        Logger.Log("StartShowNext");
        ScenarioLineConfig slCfg = scCfg.ScenarioLines[stepId];
        string format = slCfg.DialogID;
        string str = format;
        if (slCfg.paramType1 == (int)ScenarioLineConfig.EParamType.IngredientFullName &&
            currentEvt.effectType == (int)WorldEventConfig.EEffectType.TrendyIngredientInceasedEvent)
        {
            // For a trendy-ingredient event whose line asks for an ingredient name, {0} in the
            // line text is filled with the name of the ingredient whose id is in effectParam2.
            IngredientConfig ic = App.Game.GDHolder.GetIngredientConfig(currentEvt.effectParam2);

            str = string.Format(format, ic.name);
        }

        // LeftSide values of 0 or 1 put the speaker on the left, and anything greater puts the
        // speaker on the right.
        bool bLeft = (slCfg.LeftSide > 1 ? false : true);

        // The name is cleared first, so a line whose role cannot be found does not keep the
        // previous speaker's name.
        SetName("");
        ShowAvatar(slCfg.RoleID, str, bLeft, slCfg.ExpressionType);

        stepId++;
        // With 3 lines, stepId goes 1, 2, 3. After the third line it is 4, which is greater than
        // 3, so the dialog is complete.
        if (stepId > scCfg.ScenarioLines.Count)
        {
            bCompletedDialog = true;
        }
    }

    /// <summary>
    /// Both avatars are hidden, then the speaker is resolved. Type 0 means the player's character,
    /// the two configured people types map to ids stored on the user, and other positive values are
    /// character ids.
    /// </summary>
    void ShowAvatar(int type, string text = "", bool bLeft = false, int expressionType = 0)
    {
        bool valid = false;

        DataSysUser dataUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

        roleRight.gameObject.SetActive(false);
        roleLeft.gameObject.SetActive(false);
        Sandbox.Character role = null;
        if (type == 0)
        {
            role = dataUser.viewUser.myCharacter;
        }
        else if (type < 0)
        {
            // A negative type takes the event's effectParam2 as the character id. If that is not
            // positive, type stays negative and no avatar is shown.
            if (currentEvt.effectParam2 > 0)
            {
                type = currentEvt.effectParam2;
                role = App.Game.World.GetCharacterByID(type);
            }
        }
        else if (type == GameConfig.childhoodFriendPeopleType)
        {
            role = App.Game.World.GetCharacterByID(dataUser.viewUser.childhoodFriendId);
        }
        else if (type == GameConfig.foodAssoPeopleType)
        {
            role = App.Game.World.GetCharacterByID(dataUser.viewUser.foodAssoStuffId);
        }
        else
        {
            role = App.Game.World.GetCharacterByID(type);
        }

        if (bLeft)
        {
            if (type >= 0)
            {
                roleLeft.gameObject.SetActive(true);
                valid = true;

                if (role != null)
                {
                    roleLeft.SetBodyParts(role.bodyParam, role.gender);
                    roleLeft.SetEmotion(expressionType);
                }
            }
        }
        else
        {
            if (type >= 0)
            {
                roleRight.gameObject.SetActive(true);
                valid = true;

                if (role != null)
                {
                    roleRight.SetBodyParts(role.bodyParam, role.gender);
                    roleRight.SetEmotion(expressionType);
                }
            }
        }

        if (role != null)
        {
            if (role.bPlayer)
            {
                SetName("我");
            }
            else
            {
                SetName(role.GetFullName());
            }
        }


        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame))
        {
            // The main UI buttons reappear only when no avatar is shown for this line.
            MainUIFrame.Instance.ShowButtons(!valid);
        }

        // Empty text leaves the previous line in the label.
        if (text.Length > 0)
        {
            dialogLabel.text = "[333333]" + text + "[-]";
        }

    }
}
