/*
 * Plays a scripted dialog, loaded by config id 3003, one line per SpeedUpDialog call, with a
 * portrait on the left or right. It then shows a result list of the player's shops and the NPC
 * cafes. Start loads the script and shows its first line. Each later call advances stepId until it
 * passes the line count. The call after that shows the results and hides the dialog.
 */
using UnityEngine;
using Sandbox;


public class CafeStarResultWrapper : MonoBehaviour
{
    public UILabel dialogLabel;
    public roleImageNGUINew roleLeft;
    public roleImageNGUINew roleRight;
    public GameObject dialogGroup;
    public GameObject resultGroup;
    public UIGrid resultGrid;

    public GameObject resultItemPrefab;

    /// <summary>
    /// Applied to the portraits only in Start; ShowAvatar sets visibility per line afterwards.
    /// </summary>
    bool roleLeftVisible = false;
    bool roleRightVisible = false;
    
    int scenarioId;
    int stepId;
    ScenarioConfig scCfg;
    bool bCompletedDialog;

    Sandbox.Character dialogRoleC1;
    Sandbox.Character dialogRoleC2;

    /// <summary>
    /// Id of the scenario played when this screen starts.
    /// </summary>
    int startDlgId = 3003;

    private void Start()
    {
        roleLeft.ShowName(false);
        roleRight.ShowName(false);

        roleLeft.gameObject.SetActive(roleLeftVisible);
        roleRight.gameObject.SetActive(roleRightVisible);

        dialogLabel.text = "";
        resultGroup.SetActive(false);
        // Lines are read with keys from 1 up to ScenarioLines.Count.
        this.stepId = 1;
        ShowDialog(startDlgId);
        // Start treats a null config as not found and only logs it, so no line or result is ever
        // shown.
        if (scCfg != null)
        {
            SpeedUpDialog();
            
        }
        else
        {
            Logger.Log("无法找到对话配置" + startDlgId);
        }
    }

    /// <summary>
    /// Only loads the scenario config into scCfg; nothing is displayed here.
    /// </summary>
    private void ShowDialog(int dialogId)
    {
        scCfg = App.Game.GDHolder.ScenarioConfMgr.QueryConfig(dialogId);
    }

    private void SpeedUpDialog()
    {

        // Once the last line has been shown, the next call shows the results instead of another
        // line.
        if (!bCompletedDialog)
        {
            StartShowNext();
        }
        else
        {
            ShowResult();
            HideDialog();
        }
    }

    void ShowResult()
    {
        // Guards against adding the shop rows a second time when the results are already showing.
        if (resultGroup.activeSelf)
            return;

        resultGroup.SetActive(true);

        DataSysUser dsu = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        foreach (PBViewShop shop in dsu.viewUser.myCompany.allShops)
        {
            // Player shops are flagged, while NPC cafes use the default of false.
            AddCafeItem(shop, true);
        }

        for (int i = 0; i < App.Game.World.npcCafeList.Count; i++)
        {
            AddCafeItem(App.Game.World.npcCafeList[i]);
        }
        Vector2 viewSize = NGUITools.FindInParents<UIPanel>(resultGrid.gameObject).GetViewSize();
        if (resultGrid.arrangement == UIGrid.Arrangement.Vertical && resultGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 pos = resultGrid.transform.localPosition;
            // A vertical, top-pivot grid starts 50 units below the top of the panel view. For
            // example, a 600-high view gives y = 300 − 50 = 250.
            float y = viewSize.y * 0.5f - 50;
            resultGrid.transform.localPosition = new Vector3(pos.x, y, pos.z);
        }
    }

    private void AddCafeItem(PBViewShop vs, bool bPlayer = false)
    {
        GameObject item = GameObject.Instantiate(resultItemPrefab) as GameObject;
        // Parented under the grid, with local position and scale reset so the prefab keeps its
        // authored size inside the grid.
        item.transform.parent = resultGrid.transform;
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = new Vector3(1f, 1f, 1f);
        item.GetComponent<CafeInfoItem>().Init(vs, bPlayer);
    }

    void HideDialog()
    {
        dialogGroup.SetActive(false);
    }

    private void StartShowNext()
    {
        Logger.Log("StartShowNext");

        ScenarioLineConfig scLineCfg = scCfg.ScenarioLines[stepId];
        string dialog = scLineCfg.DialogID;
        // LeftSide 0 or 1 puts the speaker on the left, and any larger value puts them on the
        // right.
        bool bLeft = scLineCfg.LeftSide <= 1 ? true : false;

        ShowAvatar(scLineCfg.RoleID, dialog, bLeft, scLineCfg.ExpressionType);
        
        // With 3 lines, steps 1, 2 and 3 are shown. After step 3, stepId is 4 > 3, so the dialog
        // is marked complete.
        stepId++;
        if (stepId > scCfg.ScenarioLines.Count)
        {
            bCompletedDialog = true;
        }
    }

    /// <summary>
    /// Type 0 is the player. Two configured types map to the user's childhood friend and food
    /// association contact, and any other non-negative type is a character id. A negative type
    /// shows no portrait.
    /// </summary>
    private void ShowAvatar(int type, string text = "", bool bLeft = false, int expressionType = 0)
    {
        bool haveRole = false;
        DataSysUser dData = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // Both portraits are hidden first, so at most one side shows per line.
        roleRight.gameObject.SetActive(false);
        roleLeft.gameObject.SetActive(false);

        Sandbox.Character InCamRoleC = null;

        if (type == 0)
        {
            InCamRoleC = dData.viewUser.myCharacter;
        }
        else if (type == GameConfig.childhoodFriendPeopleType)
        {
            InCamRoleC = App.Game.World.GetCharacterByID(dData.viewUser.childhoodFriendId);
        }
        else if (type == GameConfig.foodAssoPeopleType)
        {
            InCamRoleC = App.Game.World.GetCharacterByID(dData.viewUser.foodAssoStuffId);
        }
        else
        {
            InCamRoleC = App.Game.World.GetCharacterByID(type);
        }

        if (bLeft)
        {
            if( type >= 0)
            {
                roleLeft.gameObject.SetActive(true);
                haveRole = true;
                // The portrait slot is shown even when no character is found, but it is then not
                // reskinned.
                if (InCamRoleC != null)
                {
                    roleLeft.SetBodyParts(InCamRoleC.bodyParam, InCamRoleC.gender, "");
                    roleLeft.SetEmotion(expressionType);
                }
            }
            
        }
        else
        {
             if( type >= 0 )
             {
                 roleRight.gameObject.SetActive(true);
                 haveRole = true;
                 if (InCamRoleC != null)
                 {
                     roleRight.SetBodyParts(InCamRoleC.bodyParam, InCamRoleC.gender, "");
                     roleRight.SetEmotion(expressionType);
                 }
             }
            
        }

        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame))
        {
            // The main UI buttons are hidden while a portrait is on screen, and shown again for
            // lines without one.
            MainUIFrame.Instance.ShowButtons(!haveRole);
        }

        // An empty line keeps the previous text on the label.
        if (text.Length > 0)
        {
            dialogLabel.text = "[333333]" + text + "[-]";
        }


    }
}
