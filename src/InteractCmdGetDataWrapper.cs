/*
 * Builds the choice list for the interaction frame when it starts, based on
 * InteractCmdGetDataFrame.instance.cmdId. Command 4 lists the player's bag items, 5 the bag of the
 * NPC in DatingAtBuildingFrame, 7 the non-road buildings of the block in CityBlockFrame, and 11
 * the NPC's skills the player lacks and can learn. Each Show method loads its own row prefab into
 * the shared prefab field before calling an Add method that instantiates it into objectGrid. After
 * a click the frame calls UpdateSelectedObj, which turns cmdData back into a name and a question
 * on the selected label.
 */
using UnityEngine;
using System.Collections.Generic;

public class InteractCmdGetDataWrapper : MonoBehaviour
{
    public UILabel hintLabel;
    public UIGrid objectGrid;
    public UILabel selectedObjLabel;
    private GameObject prefab;

    void Start()
    {
        Refresh();
    }

    private void Refresh()
    {
        int cmdID = InteractCmdGetDataFrame.instance.cmdId;
        string hint = "";
        // The label starts at the not-selected text; the Show methods may overwrite it with an
        // empty-list message.
        selectedObjLabel.text = "未选择";
        switch (cmdID)
        {
            case 4:
                hint = "选择要送出的物品";
                ShowItemsForCmd4();
                break;
            case 5:
                hint = "选择想要的物品";
                ShowItemsForCmd5();
                break;
            // Command 6 and any unlisted ID leave the hint empty and build no rows.
            case 6:
                break;
            case 7:
                hint = "选择相约地点";
                ShowItemsForCmd7();
                break;
            case 11:
                hint = "选择想学的技能";
                ShowItemsForCmd11();
                break;
        }

        hintLabel.text = hint;
    }

    // 请求xx的物品
    private void ShowItemsForCmd5()
    {
        // prefab is shared by all Add methods, so it must be loaded before any row is added.
        prefab = Resources.Load("UI/BagItem") as GameObject;

        // 待选的物品
        foreach (int bagItemCfgId in DatingAtBuildingFrame.npcToInteractWith.itemsInBag.Keys)
        {
            int count=DatingAtBuildingFrame.npcToInteractWith.itemsInBag[bagItemCfgId];
            AddItem(bagItemCfgId, count);
        }

        // With an empty NPC bag, the selected label says the NPC has nothing instead of showing a
        // selection.
        if (DatingAtBuildingFrame.npcToInteractWith.itemsInBag.Keys.Count == 0)
        {
            selectedObjLabel.text = DatingAtBuildingFrame.npcToInteractWith.GetFullName() + " 什么也没有";
        }
    }

    // 赠送礼物
    private void ShowItemsForCmd4()
    {
        prefab = Resources.Load("UI/BagItem") as GameObject;

        // 拥有的物品
        DataSysUser userDS = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        foreach (int bagItemCfgId in userDS.viewUser.myCharacter.itemsInBag.Keys)
        {
            int count=userDS.viewUser.myCharacter.itemsInBag[bagItemCfgId];
            AddItem(bagItemCfgId,count);
        }
        if (userDS.viewUser.myCharacter.itemsInBag.Keys.Count == 0)
        {
            selectedObjLabel.text = "你还没有物品呢";
        }
    }

    // 相约地点
    private void ShowItemsForCmd7()
    {
        prefab = Resources.Load("UI/BuildingItemForCmd") as GameObject;

        foreach (Sandbox.CityBuilding building in CityBlockFrame.blockToShowDetail.buildings)
        {
            if (building.isRoad) continue;
            AddBuilding(building);
        }
    }

    private void ShowItemsForCmd11()
    {
        // Collects the NPC's skills the player does not yet have; learnability is checked
        // afterwards in a second pass.
        List<int> rst = new List<int>();
        DataSysUser userDS = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

        prefab = Resources.Load("UI/SkillItemForCmd") as GameObject;

        foreach (int skillId in DatingAtBuildingFrame.npcToInteractWith.skills)
        {
            if (userDS.viewUser.myCharacter.skills.Contains(skillId))
                continue;

            rst.Add(skillId);
        }

        foreach (int skillId in rst)
        {
            SkillConfig cfg = App.Game.GDHolder.GetSkillConfig(skillId);

            // Skills not marked as learnable by the player are not shown.
            if(cfg.bPlayerCanLearn)
                AddSkill(cfg);
        }

        if(rst.Count==0)
        {
            selectedObjLabel.text = DatingAtBuildingFrame.npcToInteractWith.GetFullName() + " 没有什么可以教你的";
        }
    }

    // 创建技能节点列表
    private void AddSkill(SkillConfig cfg)
    {
        GameObject obj = GameObject.Instantiate(prefab) as GameObject;
        obj.transform.parent = objectGrid.transform;
        // Reset to unit scale after parenting, since setting the parent keeps the world scale.
        obj.transform.localScale = new Vector3(1f, 1f, 1f);

        SkillItemForCmd buildingItem = obj.GetComponent<SkillItemForCmd>();
        buildingItem.Initialize(cfg);
    }

    // 创建建筑节点列表
    private void AddBuilding(Sandbox.CityBuilding b)
    {
        GameObject obj = GameObject.Instantiate(prefab) as GameObject;
        obj.transform.parent = objectGrid.transform;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);

        BuildingItemForCmd buildingItem = obj.GetComponent<BuildingItemForCmd>();
        buildingItem.Initialize(b);
    }

    // 创建物品列表
    private void AddItem(int bagItemId, int count)
    {
        GameObject obj = GameObject.Instantiate(prefab) as GameObject;
        obj.transform.parent = objectGrid.transform;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);

        BagItem bagItem = obj.GetComponent<BagItem>();
        bagItem.Initialize(bagItemId,count);
    }

    private void UpdateSelectedObj()
    {
        // Reset first, so a lookup that returns null leaves the not-selected text.
        selectedObjLabel.text = "未选择";
        int cmdID = InteractCmdGetDataFrame.instance.cmdId;
        switch (cmdID)
        {
            case 4:
                // For commands 4 and 5, cmdData is treated as a bag item config ID.
                BagItemConfig bagCfg=App.Game.GDHolder.GetBagItemConfig(InteractCmdGetDataFrame.instance.cmdData);
                if(bagCfg!=null)
                    selectedObjLabel.text = "要送出" + bagCfg.name + "么？";
                break;
            case 5:
                bagCfg = App.Game.GDHolder.GetBagItemConfig(InteractCmdGetDataFrame.instance.cmdData);
                if (bagCfg != null)
                    selectedObjLabel.text = "想索要" + bagCfg.name + "么？";
                break;
            case 7:
                // For command 7, cmdData is used as an index into the block's building list rather
                // than a config ID, so it must be a valid index into that list.
                Sandbox.CityBuilding b = CityBlockFrame.blockToShowDetail.buildings[InteractCmdGetDataFrame.instance.cmdData];
                if (b != null)
                    selectedObjLabel.text = "相约去" + b.name + "么？";
                break;
            case 11:
                SkillConfig cfg = App.Game.GDHolder.GetSkillConfig(InteractCmdGetDataFrame.instance.cmdData);
                if (cfg != null)
                    selectedObjLabel.text = "想学习" + cfg.name + "么？";
                break;
        }
    }
}
