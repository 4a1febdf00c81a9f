/*
 * Builds and holds the model objects of one battle level, and finds scene transforms by fixed
 * hierarchy paths under Background. Initialize reads the current shop from BattleMgr, creates
 * Equipment and Container instances per configured object count and Ingredient instances per shop
 * entry, then makes sure a trash bin exists and hides the takeout screen when the user has no
 * takeout orders. The static lookups keep group transforms in static fields shared by every
 * instance, looking them up again with GameObject.Find when the field compares equal to null. Slot
 * finders return the first SceneSlot whose bTaken is false, and instance queries search the
 * equipment list built by Initialize.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelInfo {

    public LevelInfo()
    {
    }


    public void Initialize()
    {
		Logger.LogBattle ("initialize level info");
		// The LevelInfo contains all objects of one level, not only for what is shown on the screen. 
		DataSysUser userSystem = App.Game.DataMgr.GetDataSys (DataSysID.User) as DataSysUser;
		PBViewShop levelInfo = BattleMgr.Instance.CurrentShop;
		ShopConfig shopConfig = App.Game.GDHolder.GetShopConfig (levelInfo.type);

        // init equipments via PB info [from client view info]
		foreach (PBViewShopEquipment upLevelEquipment in levelInfo.equipments) 
		{
			EquipmentConfig equipConfig = App.Game.GDHolder.GetEquipConfig (upLevelEquipment.type);
            ObjectLevelConfig equipLevelConfig = App.Game.GDHolder.GetObjectLevelConfig(upLevelEquipment.type, upLevelEquipment.level);
            // A missing equipment config or level row ends Initialize at once, so ingredients,
            // containers, the trash bin and the takeout screen setup are all skipped too.
            if (equipConfig == null || equipLevelConfig == null) {
					Logger.LogError ("Error! cannot find equip or its level info: " + upLevelEquipment.type + ", lv " + upLevelEquipment.level);
					return;
			}
            // Makes objectCount copies of the same equipment, numbered from 1; objectCount 3 adds
            // three Equipment objects passed 1, 2 and 3.
            for (int i = 0; i < equipLevelConfig.objectCount; i++)
            {
                Equipment eq = new Equipment();
                eq.Initialize(equipConfig, upLevelEquipment.level, i + 1);
                equipments.Add(eq);
            }
		}


		// init ingredients via PB info
		foreach( PBViewShopIngedient iconfig in levelInfo.ingredients )
		{
			Ingredient ingre = null; 
			IngredientConfig ingConfig = App.Game.GDHolder.GetIngredientConfig (iconfig.type);
			// Meat, vegetable and seasoning entries take their slot from the shop data and are
			// skipped when it is 0 or less; every other kind uses the slot fixed in its config.
			if (ingConfig.kind == IngredientKind.meat
			    || ingConfig.kind == IngredientKind.vegetbale
			    || ingConfig.kind == IngredientKind.seasoning) 
			{
                if (iconfig.slotID <= 0)
                    continue;
				ingre = new Ingredient ();
				ingre.Initialize (ingConfig, iconfig.slotID);
			} 
			else 
			{
				ingre = new Ingredient ();
				ingre.Initialize (ingConfig, ingConfig.slotID);
			}
			if( ingre != null)
				ingredients.Add (ingre);
		}

		// init containers
		foreach (PBViewShopContainer container in levelInfo.containers)
		{
			ContainerConfig containerCfg = App.Game.GDHolder.GetContainerConfig(container.type);
			ObjectLevelConfig containerLv = App.Game.GDHolder.GetObjectLevelConfig(container.type, container.level);

			if (containerCfg == null || containerLv == null) {
				Logger.LogError ("Error! cannot find container or its level info: " + container.type + ", lv " + container.level);
				return;
			}
            // Containers follow the same rule as equipment: a missing config ends Initialize,
            // otherwise objectCount numbered copies are added.
            for (int i = 0; i < containerLv.objectCount; i++)
            {
                Container ctn = new Container();
                ctn.Initialize(containerCfg, container.level, i + 1);
                containers.Add(ctn);
            }

		}

        int empty = 1;

        // The kitchen scene carried a trash bin on layer 8, where a dropped dish looks; a blank
        // placeholder scene holds none, so it is made here.
        Transform operationArea = GameObject.Find("Background/OperationArea").transform;
        if (operationArea.GetComponentInChildren<TrashBinComp>() == null)
        {
            GameObject trashBin = new GameObject("TrashBin");
            trashBin.transform.parent = operationArea;
            trashBin.layer = 8;
            trashBin.AddComponent<TrashBinComp>();
        }

        takeOutBoxGO = GameObject.Find("Background/takeOutScreen");
        // The takeout screen stays active only when the user's view has bTakeoutOrder set.
        if (!userSystem.viewUser.bTakeoutOrder)
        {
            takeOutBoxGO.SetActive(false);
        }

        if(  empty == 0 )
        {
            Logger.LogError("Error! initialize level failed, because shop type " + BattleMgr.Instance.CurInstance.shopType +
                " is not valid for this player in instance " + BattleMgr.Instance.CurInstance.id);
        }
    }
		
   /// <summary>
   /// Each equipment's Comp is used without a null check, so every equipment must have its
   /// component assigned before this runs.
   /// </summary>
   public void HideAllEquipmentPBar() 
    {
        foreach (Equipment equip in equipments)
            equip.Comp.HidePBar();
    }

	/// <summary>
	/// Only the equipment progress bars are hidden; the equipment, ingredient and container lists
	/// keep their contents.
	/// </summary>
	public void Clear()
	{
		HideAllEquipmentPBar();
	}
		
    /// <summary>
    /// Returns the first free customer seat, slot1 to slot4 by name, or null when all are taken.
    /// </summary>
    public static SceneSlot FindEmptyCustomerSlot()
    {
        // Seats are looked up by name, not child order, so slot1 is always checked before slot2
        // whatever the hierarchy order.
        SceneSlot retSlot = null;
        if (customerSlotGroup == null)
        {
            customerSlotGroup = GameObject.Find("Background/CustomerSlots").transform;
        }
        if (customerSlotGroup != null)
        {
            for (int i = 1; i <= maxCustomerSlotCount; i++)
            {
                SceneSlot tempSlot = customerSlotGroup.Find("slot" + i).GetComponent<SceneSlot>();
                if (!tempSlot.bTaken)
                {
                    retSlot = tempSlot;
                    break;
                }
            }
        }
        return retSlot;
    }

    /// <summary>
    /// Looks up QueueSlots/lv{queueCount}/queue{queueId}, so queueId 2 in a queue of 3 finds
    /// lv3/queue2; returns null when that queue child is missing.
    /// </summary>
    public static SceneSlot GetCustomerQueueSlot(int queueId, int queueCount)
    {
        SceneSlot retSlot = null;
        if (customerQueueSlotGroup == null)
        {
            customerQueueSlotGroup = GameObject.Find("Background/QueueSlots").transform;
        }
        if (customerQueueSlotGroup != null)
        {
            // select queue lv
            string queueLv = "lv" + queueCount;
            string queueName = "queue" + queueId;
            Transform lvGroup = customerQueueSlotGroup.Find(queueLv);
            Transform tempSlot = lvGroup.Find(queueName);
            if (tempSlot != null)
            {
                retSlot = tempSlot.GetComponent<SceneSlot>();
            }
        }
        return retSlot;
    }

    /// <summary>
    /// Returns the first path in child order whose SceneSlot is not taken, or null when all are
    /// taken; it shares foodPathGroup with FindCustomerPath.
    /// </summary>
    public static SceneSlot FindEmptyCustomerPath()
    {
        SceneSlot retSlot = null;
        if (foodPathGroup == null)
        {
            foodPathGroup = GameObject.Find("Background/CustomerPaths").transform;
        }
        if (foodPathGroup != null)
        {
            for (int i = 0; i < foodPathGroup.childCount; i++)
            {
                SceneSlot tempSlot = foodPathGroup.GetChild(i).GetComponent<SceneSlot>();
                if (!tempSlot.bTaken)
                {
                    retSlot = tempSlot;
                    break;
                }
            }
        }
        return retSlot;
    }


    /// <summary>
    /// For a single-instance equipment, scans the output slots under
    /// Equipment_{id}/lv{level}/Outputs in child order and returns the first free one. With several
    /// instances, each owns the one output slot at index SlotID minus 1, so SlotID 2 checks the
    /// second child and null comes back if it is taken. An InstanceCount below 1 logs an error and
    /// returns null.
    /// </summary>
    public SceneSlot FindEmptyOutputSlotByEquip(Equipment e)
    {
        SceneSlot retSlot = null;
        Transform slotGroup = null;
        if (slotGroup == null)
        {
            slotGroup = GameObject.Find("Background/OperationArea/Equipment_" + e.Config.id + "/lv" + e.Level + "/Outputs/").transform;
        }
        if (slotGroup != null)
        {
            if( e.InstanceCount == 1 )
            {
	            // Example: 4 child slots but an outputCount of 2 means only the first two are
	            // offered.
	            int count = Mathf.Min(slotGroup.childCount, e.LevelConfig.outputCount);
	            Logger.Log(e.Config.name + " is LV:" + e.Level);

	            for (int i = 0; i < count; i++)
	            {
	                SceneSlot tempSlot = slotGroup.GetChild(i).GetComponent<SceneSlot>();
	                if (!tempSlot.bTaken)
	                {
	                    retSlot = tempSlot;
	                    break;
	                }
	            }
            }
            else if ( e.InstanceCount > 1 )
            {
                Transform slot = slotGroup.GetChild(e.SlotID-1);
                if (slot != null)
                {
                    SceneSlot tempSlot = slot.GetComponent<SceneSlot>();
                    if (!tempSlot.bTaken)
                    {
                        retSlot = tempSlot;
                    }
                }
            }
            else 
            {
                Logger.LogError("error!");
            }
        }
        return retSlot;
    }


    /// <summary>
    /// Counts free slots among the first outputCount children, taking outputCount from the first
    /// equipment of this type; with 3 children, an outputCount of 3 and one slot taken, it returns
    /// 2.
    /// </summary>
    public int GetEmptyOutputSlotCountByEquip(int equipId, int level)
    {
        int count = 0;
        Transform slotGroup = null;
        if (slotGroup == null)
        {
            slotGroup = GameObject.Find("Background/OperationArea/Equipment_" + equipId + "/lv" + level + "/Outputs/").transform;
        }
        if ( slotGroup != null)
        {
			Equipment e = GetEquipmentByType(equipId);
            int childCount = Mathf.Min(slotGroup.childCount, e.LevelConfig.outputCount);
            for (int i = 0; i < childCount; i++)
            {
                SceneSlot tempSlot = slotGroup.GetChild(i).GetComponent<SceneSlot>();
                if (!tempSlot.bTaken)
                {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Searches OutputSlots_{equipId} for a child named slot{slotIdx}; logs and returns null when
    /// the group is absent, and returns null when no child matches.
    /// </summary>
    public static SceneSlot GetOutputSlotByIdxAndEquip(int slotIdx, int equipId)
    {
        SceneSlot retSlot = null;
        Transform slotGroup = null;
        if (slotGroup == null)
        {
            GameObject outputSlotGO = GameObject.Find("Background/OperationArea/OutputSlots_" + equipId);
            if (outputSlotGO == null)
            {
                Logger.LogError("find empty output slot error! invalid output type: " + equipId);
                return null;
            }
            slotGroup = outputSlotGO.transform;
        }
        if (slotGroup != null)
        {
            for (int i = 0; i < slotGroup.childCount; i++)
            {
                Transform tempSlot = slotGroup.GetChild(i);
                string slotName = "slot" + slotIdx.ToString();
                if (tempSlot.name.Equals(slotName))
                {
                    retSlot = tempSlot.GetComponent<SceneSlot>();
                    break;
                }
            }
        }
        return retSlot;
    }


    /// <summary>
    /// Matches by exact name, so pathIdx 3 finds the child named path3 wherever it sits among the
    /// children.
    /// </summary>
    public static Transform FindCustomerPath(int pathIdx)
    {
        Transform retPath = null;
        if (foodPathGroup == null)
        {
            foodPathGroup = GameObject.Find("Background/CustomerPaths").transform;
        }
        if (foodPathGroup != null)
        {
            string pathName = "path" +  pathIdx.ToString();
            for (int i = 0; i < foodPathGroup.childCount; i++)
            {
                Transform tempPath = foodPathGroup.GetChild(i);
                if (tempPath.name.Equals(pathName))
                {
                    retPath = tempPath;
                    break;
                }
            }
        }
        return retPath;
    }

    /// <summary>
    /// Uses the same name match as FindCustomerPath, but over the customer seats, and is not
    /// limited by maxCustomerSlotCount.
    /// </summary>
    public static Transform FindCustomerSlot(int slotIdx)
    {
        Transform retSlot = null;
        if (customerSlotGroup == null)
        {
            customerSlotGroup = GameObject.Find("Background/CustomerSlots").transform;
        }
        if (customerSlotGroup != null)
        {
            string slotName = "slot" + slotIdx.ToString();
            for (int i = 0; i < customerSlotGroup.childCount; i++)
            {
                Transform tempSlot = customerSlotGroup.GetChild(i);
                if (tempSlot.name.Equals(slotName))
                {
                    retSlot = tempSlot;
                    break;
                }
            }
        }
        return retSlot;
    }

    /// <summary>
    /// Builds one full path: id 5, level 2 and slotIdx 1 give
    /// Background/OperationArea/Equipment_5/lv2/Slots/slot1. Logs and returns null when nothing is
    /// found.
    /// </summary>
    public static Transform FindEquipmentSlot(int id, int level, int slotIdx)
    {
        string slotName = slotIdx.ToString();
        GameObject pathGO = GameObject.Find("Background/OperationArea/Equipment_" + id + "/lv" + level + "/Slots/slot" + slotName);
        if (pathGO == null)
        {
            Logger.LogError("find equipment slot error! invalid output type: " + id);
            return null;
        }
        return pathGO.transform;
    }

    /// <summary>
    /// Same as FindEquipmentSlot, but under Outputs instead of Slots.
    /// </summary>
    public static Transform FindEquipmentOutputSlot(int id, int level, int slotIdx)
    {
        string slotName = slotIdx.ToString();
        GameObject pathGO = GameObject.Find("Background/OperationArea/Equipment_" + id +"/lv" + level + "/Outputs/slot" + slotName);
        if (pathGO == null)
        {
            Logger.LogError("find empty output slot error! invalid output type: " + id);
            return null;
        }
        return pathGO.transform;
    }

    /// <summary>
    /// Same pattern for an ingredient's own slots under Ingredient_{id}.
    /// </summary>
    public static Transform FindIngredientSlot(int id, int level, int slotIdx)
    {
        string slotName = slotIdx.ToString();
        GameObject pathGO = GameObject.Find("Background/OperationArea/Ingredient_" + id + "/lv" + level + "/Slots/slot" + slotName);
        if (pathGO == null)
        {
            Logger.LogError("find empty output slot error! invalid output type: " + id);
            return null;
        }
        return pathGO.transform;
    }


    /// <summary>
    /// Maps meat to the tea group, vegetable to fruit and seasoning to others, and any other kind
    /// also falls back to tea. Example: seasoning, level 1, slot 2 looks up
    /// IngredientGroup/others/lv1/slot2.
    /// </summary>
    public static Transform FindCustomIngredientSlot(int kind, int level, int slotIdx)
    {
        string slotName = slotIdx.ToString();
        string typeName = "tea";
        switch (kind)
        {
            case IngredientKind.meat:
                typeName = "tea";
                break;
            case IngredientKind.vegetbale:
                typeName = "fruit";
                break;
            case IngredientKind.seasoning:
                typeName = "others";
                break;
            default:
                break;
        }

        GameObject pathGO = GameObject.Find("Background/OperationArea/IngredientGroup/" + typeName + "/lv" + level + "/slot" + slotName);
        if (pathGO == null)
        {
            Logger.LogError("find empty output slot error! invalid output kind: " + kind 
                            + " lv: " + level + " slot: " + slotIdx);
            return null;
        }
        return pathGO.transform;
    }


    /// <summary>
    /// The start and exit points are found on the first call, then reused from their static fields.
    /// </summary>
    public static Transform GetCustomerStart()
    {
        if (customerStart == null)
        {
            customerStart = GameObject.Find("Background/Customer_start").transform;
        }
        return customerStart;
    }

    public static Transform GetCustomerExit()
    {
        if (customerExit == null)
        {
            customerExit = GameObject.Find("Background/Customer_exit").transform;
        }
        return customerExit;
    }

    /// <summary>
    /// Returns the first equipment of the type with no current production. One that outputs into
    /// itself also needs CountOfOutputInSelf at 0, so it counts as busy until its own output is
    /// taken. IngredientComp uses this to place starter ingredients.
    /// </summary>
    public Equipment FindIdleEquipment(int type)
	{
        Equipment retIdle = null;
		for (int i = 0; i < equipments.Count; i++) {
			Equipment e = equipments [i];
			if (e.CurProduction == null && e.Config.id == type)
            {
                if (!e.Config.bOutputInSelf || (e.Config.bOutputInSelf && e.CountOfOutputInSelf == 0))
                {
                    retIdle = e;
                    break;
                }
			}
		}
        return retIdle;
	}

    public List<Equipment> Equipments
    {
        get {
            return equipments;
        }
    }

	/// <summary>
	/// Returns only the first match, so when one type has several instances the later ones are not
	/// reachable through this method.
	/// </summary>
	public Equipment GetEquipmentByType(int type) 
	{
		Equipment ret = null;
		foreach(Equipment eq in equipments )
		{
			if( eq.Config.id == type)
			{
                ret = eq;
				break;
			}
		}
		return ret;
	}

	/// <summary>
	/// Filled only by Initialize; Equipments hands out this same list, so callers see changes to
	/// it.
	/// </summary>
	List<Equipment> equipments = new List<Equipment>();
	List<Ingredient> ingredients = new List<Ingredient>();
	List<Container> containers = new List<Container>();


    /// <summary>
    /// These static caches are shared by every LevelInfo instance and filled by the lookups on
    /// first use.
    /// </summary>
    public static Transform customerSlotGroup = null;
    public static Transform customerQueueSlotGroup = null;
    /// <summary>
    /// Only the customer seat lookup uses its cap; the others scan every child.
    /// </summary>
    public const int maxCustomerSlotCount = 4;
    public static Transform customerStart = null;
    public static Transform customerExit = null;

    public static Transform foodSlotGroup = null;
    public static Transform foodPathGroup = null;
    public const int maxFoodSlotCount = 4;

    public static Transform equipmentSlotGroup = null;
    public const int maxEquipmentSlotCount = 4;

    GameObject takeOutBoxGO;
}
