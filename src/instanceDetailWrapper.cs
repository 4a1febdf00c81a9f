/*
 * Fills the instance-detail panel in Start from InstanceDetailFrame.instance.instanceCfg. It shows
 * the title and flow text, goal conditions, customer portraits, a low-stock warning, the shop's
 * active operations and a fixed popularity line. Start depends on the frame's Active having set
 * instanceCfg before this component starts. InitLowStorage runs again whenever the frame relays a
 * storage refresh, and the frame's newbie-guide check calls PendingDoNextNBStep.
 */
using UnityEngine;
using Sandbox;
using System.Collections.Generic;

public class InstanceDetailWrapper : MonoBehaviour
{
    public UILabel instanceName;
    public UILabel flowLabel;
    public UILabel popularLabel;
    public UILabel operationLabel;

    public UIGrid conditionGrid;
    public GameObject conditionPrefab;

    public UIGrid customerGrid;

    public GameObject lowStorageGroup;
    public UILabel lowStorageLabel;

    public UILabel goalCaptionLabel;

    // Use this for initialization
    void Start()
    {
        instanceName.text = InstanceDetailFrame.instance.instanceCfg.name + " 营业预测";
        flowLabel.text = "客流估算: " + InstanceDetailFrame.instance.instanceCfg.description;
        InitCondition();
        InitCustomers();
        InitLowStorage();
        InitOperations();
        InitPopular();
    }

    void InitPopular()
    {

        popularLabel.text = "当前流行：无";
    }

    void InitOperations()
    {
        BuildState bs = App.Game.GameStateMgr.ActiveState as BuildState;

        string operationString = "经营状态：";

        // Each active shop effect adds its operation's name followed by a space; if there are no
        // effects, the normal-state text is added instead.
        if (bs.currentShop.effects.Count > 0)
        {
            foreach (PBShopEffect effect in bs.currentShop.effects)
            {
                var operation = App.Game.GDHolder.GetShopOperationConfig(effect.effectId);
                operationString +=  operation.name + " ";
            }
        }
        else
        {
            operationString += "正常";
        }

        operationLabel.text = operationString;
    }

    void InitCondition()
    {
        // Without bGoalReward, the goal caption is hidden and no condition items are built.
        if (((DataSysUser)App.Game.DataMgr.GetDataSys(DataSysID.User)).viewUser.bGoalReward == false)
        {
            goalCaptionLabel.enabled = false;
            return;
        }

        InstanceConfig iCfg = InstanceDetailFrame.instance.instanceCfg;
        for (int i = 0; i < iCfg.SuccessCheckers.Count; i++)
        {
            InstanceConfig.InstancePerformanceCheck checker = iCfg.SuccessCheckers[i];

            // bPass stays false for every success and failure condition, and AddConditionItem
            // turns the check mark off anyway.
            bool bPass = false;

            string text = UIUtil.ConvertLevelCondition(checker);

            AddConditionItem(text, bPass);
        }

        for (int i = 0; i < iCfg.FailureCheckers.Count; i++)
        {
            InstanceConfig.InstancePerformanceCheck checker = iCfg.FailureCheckers[i];

            bool bPass = false;

            string text = UIUtil.ConvertLevelCondition(checker);

            AddConditionItem(text, bPass);
        }

    }

    void AddConditionItem(string text, bool bPass)
    {
        GameObject new_obj = (GameObject)Instantiate(conditionPrefab);
        LevelConditionItem litem = new_obj.GetComponent<LevelConditionItem>();
        litem.Init(bPass, text,true);
        litem.bShowChecker = false;
        new_obj.transform.parent = conditionGrid.transform;
        new_obj.transform.localScale = new Vector3(1f, 1f, 1f);
        new_obj.transform.localPosition = Vector3.zero;
    }

    void InitCustomers()
    {
        GameObject prefab;

        prefab = Resources.Load("UI/CustomerInDetailItem") as GameObject;
        // prefab1 is the 2D character image that goes into each item's avatar child.
        GameObject prefab1 = Resources.Load("Prefab/Character2D/roleImgNGUI") as GameObject;


        foreach(InstanceConfig.CustomerOccurance customerOccur in InstanceDetailFrame.instance.instanceCfg.customers)
        {
            GameObject new_obj = (GameObject)Instantiate(prefab);

            Transform headDrawTf = new_obj.transform.Find("avatar");
            // An item whose prefab lacks an avatar child is still added to the grid, just without
            // a portrait.
            if (headDrawTf != null)
            {
                GameObject imgObj = (GameObject)Instantiate(prefab1);
                imgObj.transform.parent = headDrawTf.transform;
                // The portrait is placed at (-30, 30) inside the avatar and scaled to 8 percent on
                // x and y.
                imgObj.transform.localPosition = new Vector3(-30f, 30f, 0f);
                imgObj.transform.localScale = new Vector3(0.08f, 0.08f, 1f);
                imgObj.name = "img";

                roleImageNGUINew drawScript = imgObj.GetComponent<roleImageNGUINew>();

                Sandbox.Character cObj = App.Game.World.GetCharacterByID(customerOccur.customerID);
                // If the customer ID matches no character, the image keeps its default body parts.
                if (cObj != null)
                {
                    drawScript.SetBodyParts(cObj.bodyParam, cObj.gender);
                }

            }

            // The customer ID becomes the message data of the item's QuickIntMsgItem.
            new_obj.GetComponent<QuickIntMsgItem>().msgData = customerOccur.customerID;

            new_obj.transform.parent = customerGrid.transform;
            new_obj.transform.localScale = new Vector3(1f, 1f, 1f);
            new_obj.transform.localPosition = Vector3.zero;


            
        }
    }

    void InitLowStorage()
    {
        // The group is hidden first so that a re-run after restocking removes a warning that no
        // longer applies.
        lowStorageGroup.SetActive(false);
        BuildState bs = App.Game.GameStateMgr.ActiveState as BuildState;
        DataSysUser ds_user = (DataSysUser)(App.Game.DataMgr.GetDataSys(DataSysID.User));

        List<int> lowSignedIngreIDs = new List<int>();

        for (int i = 0; i < bs.currentShop.ingredients.Count; i++)
        {
            // Only ingredients in a slot (slotID above zero) are checked. With a threshold of 5, a
            // count of 5 or less flags the ingredient, and the list is used only for its count.
            if (bs.currentShop.ingredients[i].slotID > 0 && bs.currentShop.ingredients[i].count <= GameConfig.ingredientWarningThreshold)
            {
                lowSignedIngreIDs.Add(bs.currentShop.ingredients[i].type);
            }
        }

        if (lowSignedIngreIDs.Count > 0)
        {
            Logger.Log("有原料库存较低！");
            lowStorageGroup.SetActive(true);

            // Points the shop browser at this shop; the frame's kitchen-check handler is what
            // opens that browser.
            ShopBrowserFrame.Instance.SelectedShop = bs.currentShop;
        }
    }

    void PendingDoNextNBStep()
    {
        // MonoBehaviour.Invoke finds DoNextNBStep by its name string after 1 second, so renaming
        // that method silently breaks the delayed step.
        Invoke("DoNextNBStep", 1.0f);
    }

    void DoNextNBStep()
    {
        App.Game.NewbieGuideMgr.NextStep();
    }
}
