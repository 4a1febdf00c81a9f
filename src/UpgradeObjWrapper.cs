/*
 * Fills the upgrade panel once at Start from UpgradeObjFrame.instance, showing the object's name,
 * current level, the next level's cost and the stats that change. The text uses NGUI colour tags,
 * where "[333333]" sets a colour and "[-]" closes it. When no next-level config exists, the panel
 * shows a max-level message and disables the button.
 */
using UnityEngine;
using Sandbox;

public class UpgradeObjWrapper : MonoBehaviour
{
    // Prefab UI
    public UILabel objectTitle;                    // 名称
    public UILabel equipUpgradeInfoCost;
    public UILabel equipUpgradeInfoEffect1;
    public UILabel equipUpgradeInfoEffect2;
    public QuickMsgItem equipUpgradeBtn;

    // Start is called before the first frame update
    void Start()
    {
        RefreshUI();
    }

    private void RefreshUI()
    {
        objectTitle.text = UpgradeObjFrame.instance.currentLvCfg.name + " 当前等级" + UpgradeObjFrame.instance.currentLvCfg.level;

        // The labels are cleared first, so a stat that does not change leaves its line empty.
        equipUpgradeInfoEffect1.text = "";
        equipUpgradeInfoEffect2.text = "";
        equipUpgradeInfoCost.text = "";

        {
            ObjectLevelConfig nextLvCfg = UpgradeObjFrame.instance.nextLvCfg;

            // A null nextLvCfg is how the top level is detected.
            if (nextLvCfg != null)
            {
                ObjectLevelConfig curLvCfg = UpgradeObjFrame.instance.currentLvCfg;

                int nextLv = nextLvCfg.level;
                equipUpgradeInfoCost.text = "升级到等级" + nextLv + " 需要花费 " + GameConfig.highLightColorCode + nextLvCfg.upgradeCost + "[-]";
                equipUpgradeBtn.enabled = true;

                // The storage object shows its object count on the first line and its basePrice on
                // the second line as a capacity figure.
                if (nextLvCfg.objectID == GameConfig.storageObjectId)
                {
                    if (curLvCfg.objectCount != nextLvCfg.objectCount)
                    {
                        equipUpgradeInfoEffect1.text = "[333333]货架数量 [-] " + GameConfig.highLightColorCode + curLvCfg.objectCount + "->" + nextLvCfg.objectCount + " [-]";
                    }

                    if (curLvCfg.basePrice != nextLvCfg.basePrice)
                    {
                        equipUpgradeInfoEffect2.text = "[333333]单个货架容量 [-] " + GameConfig.highLightColorCode + curLvCfg.basePrice + "->" + nextLvCfg.basePrice + " [-]";
                    }
                }
                else
                {
                    // All three checks write equipUpgradeInfoEffect1. When several stats differ,
                    // the last one that differs is what shows; if both count and step time change,
                    // only the step time appears.
                    if (curLvCfg.objectCount != nextLvCfg.objectCount)
                    {
                        equipUpgradeInfoEffect1.text = "[333333]数量 [-]" + GameConfig.highLightColorCode + curLvCfg.objectCount + "->" + nextLvCfg.objectCount + " [-]";
                    }

                    if (curLvCfg.outputCount != nextLvCfg.outputCount)
                    {
                        equipUpgradeInfoEffect1.text = "[333333]制作份数 [-] " + GameConfig.highLightColorCode + curLvCfg.outputCount + "->" + nextLvCfg.outputCount + " [-]";
                    }

                    if (curLvCfg.productionStepTime != nextLvCfg.productionStepTime)
                    {
                        equipUpgradeInfoEffect1.text = "[333333]制作时间 [-] " + GameConfig.highLightColorCode + curLvCfg.productionStepTime + "->" + nextLvCfg.productionStepTime + " [-]";
                    }
                }
            }
            else
            {
                equipUpgradeInfoCost.text = "已经达到最高等级";
                equipUpgradeBtn.enabled = false;
            }
        }
    }
}
