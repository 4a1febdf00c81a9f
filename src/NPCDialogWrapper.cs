/*
 * Plays an NPC conversation inside the dialog frame. Start reads NPCDialogFrame.Instance. A
 * scenario config is stepped through one line per SpeedUpDialog call. A plain message is shown
 * once. With neither, the bubble is hidden. bCompletedDialog records that nothing is left, so the
 * next SpeedUpDialog closes the frame through OnDialogCompleted.
 */
using UnityEngine;

public class NPCDialogWrapper : MonoBehaviour
{
    public UILabel dialogLabel;
    public roleImageNGUINew roleLeft;
    public roleImageNGUINew roleRight;
    public GameObject dialogGroup;
    public GameObject nameGroup;
    public UILabel nameLabel;

    private bool roleLeftVisible = false;
    private bool roleRightVisible = false;

    private int stepId = 0;
    private ScenarioConfig scCfg;
    private bool bCompletedDialog = false;

    void Start()
    {
        roleLeft.ShowName(false);
        roleRight.ShowName(false);

        roleLeft.gameObject.SetActive(roleLeftVisible);
        roleRight.gameObject.SetActive(roleRightVisible);

        dialogLabel.text = "";

        // Scenario lines are keyed from 1. Calling SpeedUpDialog here shows the first line at
        // once.
        stepId = 1;
        scCfg = App.Game.GDHolder.ScenarioConfMgr.QueryConfig(NPCDialogFrame.Instance.scenarioId);
        bCompletedDialog = false;
        if (scCfg!=null)
        {
            SpeedUpDialog();
        }
        else if (NPCDialogFrame.Instance.messageStr.Length>0)
        {
            // A single message always goes on the left, with roleId2Replace as the speaker, and
            // one speed-up closes it.
            ShowAvatar(NPCDialogFrame.Instance.roleId2Replace, NPCDialogFrame.Instance.messageStr, true);
            bCompletedDialog = true;
        }
        else
        {
            dialogGroup.SetActive(false);
            bCompletedDialog = true;
        }
    }

    void SetName(string str)
    {
        if (str.Length == 0)
        {
            nameGroup.SetActive(false);
            return;
        }
        nameGroup.SetActive(true);
        nameLabel.text = str;
    }

    private void SpeedUpDialog()
    {
        if (!bCompletedDialog)
        {
            StartShowNext();
        }
        else
        {
            NPCDialogFrame.Instance.OnDialogCompleted();
        }
    }

    void StartShowNext()
    {
        // ScenarioLines must hold every key from 1 to its Count, because lines are read by stepId
        // in sequence.
        ScenarioLineConfig line = scCfg.ScenarioLines[stepId];
        string text = line.DialogID;
        // specific case
        if (line.DialogType == (int)NPCDialogType.PARAMTER && line.stepID==1)
        {
            text = string.Format(text, NPCDialogFrame.Instance.param1);
        }
        int roleID = line.RoleID;
        bool bLeft = (line.LeftSide > 1) ? false : true;
        int expressionType = line.ExpressionType;

        SetName("");

        // A positive roleId2Replace replaces every positive speaker. The player (0) and negative
        // types are left unchanged.
        if (NPCDialogFrame.Instance.roleId2Replace>0 && roleID>0)
        {
            roleID = NPCDialogFrame.Instance.roleId2Replace;
        }
        ShowAvatar(roleID, text, bLeft, expressionType);

        stepId++;
        if (stepId > scCfg.ScenarioLines.Count)
        {
            bCompletedDialog = true;
        }
    }

    /// <summary>
    /// Resolves roles the same way as the guide overlay's portrait code, plus
    /// GameConfig.tigerMachineBossType. A negative type hides both portraits. Empty text leaves the
    /// label's previous text in place.
    /// </summary>
    void ShowAvatar(int type, string text = "", bool bLeft = false, int expressionType = (int)AvatarExpressionType.NORMAL)
    {
        bool isShowAvatar = false;
        DataSysUser DataUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

        roleRight.gameObject.SetActive(false);
        roleLeft.gameObject.SetActive(false);

        Sandbox.Character role = null;
        if (type == 0)
        {
            role = DataUser.viewUser.myCharacter;
        }
        else if (type == GameConfig.childhoodFriendPeopleType)
        {
            role = App.Game.World.GetCharacterByID(DataUser.viewUser.childhoodFriendId);
        }
        else if (type == GameConfig.foodAssoPeopleType)
        {
            role = App.Game.World.GetCharacterByID(DataUser.viewUser.foodAssoStuffId);
        }
        else if (type == GameConfig.tigerMachineBossType)
        {
            role = App.Game.World.GetCharacterByID(DataUser.viewUser.tigerMachineBossId);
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
                isShowAvatar = true;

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
                isShowAvatar = true;

                if (role != null)
                {
                    roleRight.SetBodyParts(role.bodyParam, role.gender);
                    roleRight.SetEmotion(expressionType);
                }
            }
        }

        if (role!=null)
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

        // Main UI
        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame))
        {
            // Main UI buttons are hidden while a portrait shows.
            MainUIFrame.Instance.ShowButtons(!isShowAvatar);
        }

        if (text.Length > 0)
        {
            dialogLabel.text = "[333333]" + text + "[-]";
        }
    }
}
