/*
 * Fills the instance detail popup when its object wakes. It copies the instance name from
 * ShopInstanceDetailFrame.Instance into the label. It then loads the instance config for the
 * current save slot, the selected shop id and that name. It adds one condition row for each
 * success checker, marked passed or not from the frame's stored instanceStatus.
 */
using UnityEngine;

using System.Linq; // 用于 Linq

public class ShopInstanceDetailWrapper : MonoBehaviour {
    public UILabel instanceName;
    public UIGrid conditionGrid;
    public GameObject conditionPrefab;

    void Awake() {
        instanceName.text = ShopInstanceDetailFrame.Instance.instanceName;
        InitLevelConditions();
    }

    private void InitLevelConditions() {
        PBViewShop vs = ShopBrowserFrame.Instance.SelectedShop;
        InstanceConfig level = SaveLoadMgr.LoadShopInstance(App.Game.currentSaveSlotId, vs.id, ShopInstanceDetailFrame.Instance.instanceName);
        ShopInstanceStatus status = ShopInstanceDetailFrame.Instance.instanceStatus;
        App.Game.DataMgr.GetDataSys(DataSysID.User);

        // Only the first three checkers map to completion flags, so a fourth or later checker
        // always shows as not passed. With four checkers and all three flags true, rows 1–3 show
        // passed and row 4 shows not passed with its reward.
        for (int i = 0; i < level.SuccessCheckers.Count; i++) {
            InstanceConfig.InstancePerformanceCheck checker = level.SuccessCheckers[i];
            bool checkPassed = false;
            bool showPass = true;
            string text = UIUtil.ConvertLevelCondition(checker);
            bool showReward = false;
            if (i == 0) {
                checkPassed = status.checker1Completed;
            } else if (i == 1) {
                checkPassed = status.checker2Completed;
            } else if (i == 2) {
                checkPassed = status.checker3Completed;
            }
            // A condition's reward is shown exactly when that condition is not yet passed.
            showReward = !checkPassed;
            AddConditionItem(text, checkPassed, showPass, showReward);
        }
    }

    /// <summary>
    /// By default the pass mark is shown and the reward is hidden. The one caller here always
    /// passes all four arguments.
    /// </summary>
    private void AddConditionItem(string text, bool bPass, bool bShowPass = true, bool bShowReward = false) {
        GameObject ts = GameObject.Instantiate(conditionPrefab);
        LevelConditionItem conditionItem = ts.GetComponent<LevelConditionItem>();
        conditionItem.Init(bPass, text, bShowPass, bShowReward);
        ts.transform.parent = conditionGrid.transform;
    }
}
