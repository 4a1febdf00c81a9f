/*
 * Draws the upgrade dialog from the fields of KitchenItemUpgradeFrame.Instance. It shows the name,
 * a level line from the current level to the next, and the next level's upgrade cost. It also
 * shows up to four effect rows comparing current and next level values. It runs when the frame's
 * Refresh forwards here, so those fields must be set first.
 */
using UnityEngine;
using System.Collections.Generic;

public class KitchenItemUpgradeWrapper : MonoBehaviour
{
    /// <summary>
    /// One effect row: a label plus the current and next values, shown as desc: param_1 -&gt;
    /// param_2.
    /// </summary>
    public class upgradeEffect
    {
        public int type;
        public string desc;
        public int param_1;
        public int param_2;
    }


    public UILabel itemName;
    public UILabel level;
    public UILabel[] effect;
    public UILabel cost;

    void Awake()
    {
        // A blank placeholder prefab holds no effect rows; the prefab's four, one for each effect
        // Refresh can list, are made here.
        if (effect.Length == 0)
        {
            effect = new UILabel[4];
            for (int i = 0; i < effect.Length; i++)
            {
                effect[i] = transform.Find("effect" + (i + 1)).GetComponent<UILabel>();
            }
        }
    }


    public void Refresh()
    {
        itemName.text = KitchenItemUpgradeFrame.Instance.itemName;
        // E.g. itemLevel 2 gives LV2 -> 3.
        level.text = "LV"+KitchenItemUpgradeFrame.Instance.itemLevel +" -> " + (KitchenItemUpgradeFrame.Instance.itemLevel+1);
        cost.text = "花费: " + KitchenItemUpgradeFrame.Instance.nextLevelConfig.upgradeCost.ToString();

        List<upgradeEffect> ueList = new List<upgradeEffect>();
        // An effect is listed only when the next level's value is positive, in a fixed order:
        // output count, object count, base price, production time; the current value comes from
        // curLevelConfig.
        if (KitchenItemUpgradeFrame.Instance.nextLevelConfig.outputCount > 0)
        {
            upgradeEffect ue = new upgradeEffect();
            ue.desc = "产出数量";
            ue.param_1 = KitchenItemUpgradeFrame.Instance.curLevelConfig.outputCount;
            ue.param_2 = KitchenItemUpgradeFrame.Instance.nextLevelConfig.outputCount;

            ueList.Add(ue);

        }

        if (KitchenItemUpgradeFrame.Instance.nextLevelConfig.objectCount > 0)
        {
            upgradeEffect ue = new upgradeEffect();
            ue.desc = "数量";
            ue.param_1 = KitchenItemUpgradeFrame.Instance.curLevelConfig.objectCount;
            ue.param_2 = KitchenItemUpgradeFrame.Instance.nextLevelConfig.objectCount;
            ueList.Add(ue);
        }

        if (KitchenItemUpgradeFrame.Instance.nextLevelConfig.basePrice > 0)
        {
            upgradeEffect ue = new upgradeEffect();
            ue.desc = "价格";
            ue.param_1 = KitchenItemUpgradeFrame.Instance.curLevelConfig.basePrice;
            ue.param_2 = KitchenItemUpgradeFrame.Instance.nextLevelConfig.basePrice;
            ueList.Add(ue);
        }

        if (KitchenItemUpgradeFrame.Instance.nextLevelConfig.productionStepTime >0)
        {
            upgradeEffect ue = new upgradeEffect();
            ue.desc = "制作时间";
            // Production time is floored for display, e.g. 2.7 shows as 2.
            ue.param_1 = Mathf.FloorToInt( KitchenItemUpgradeFrame.Instance.curLevelConfig.productionStepTime);
            ue.param_2 = Mathf.FloorToInt( KitchenItemUpgradeFrame.Instance.nextLevelConfig.productionStepTime);
            ueList.Add(ue);
        }

        for (int i = 0; i < ueList.Count; i++)
        {
            // Rows beyond the label count are dropped, and labels left over are cleared below.
            if (i >= effect.Length)
                break;
            upgradeEffect ue = ueList[i];
            // E.g. a current output count of 2 and a next of 3 give the output-count label
            // followed by 2 -> 3.
            effect[i].text = ue.desc + ": " + ue.param_1 + " -> " + ue.param_2;
        }
        for (int i = ueList.Count; i < effect.Length; i++)
            effect[i].text = "";
    }
}
