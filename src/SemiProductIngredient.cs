/*
 * Creates the visible piece for an ingredient made by an equipment, places it at that equipment's
 * output slot and matches its sprite order to the equipment.
 */
using UnityEngine;

/// <summary>
/// 半成品原料
/// 半成品原料本身是一个原料，具备原料的所有特性
/// 接受生产加工是半成品原料最重要的功能
/// 如爆米花用的玉米，蛋糕用的蛋液
/// </summary>
public class SemiProductIngredient : Ingredient {
	public Equipment equipment;

	public SceneSlot slot;

	protected override void CreateComp(int slotID) {
		if(config == null) {
			Logger.LogError("config is NULL!");
			return;
		}
		if(prefab == null) {
			// Loaded once and kept in prefab for later calls.
			prefab = App.ResourceMgr.LoadRes("Prefab/Ingredients/Ingredient_prefab2D") as GameObject;
		}
		if(prefab != null) {
			Transform outputSlot = LevelInfo.FindEquipmentOutputSlot(equipment.Config.id, equipment.Level, slotID);
			GameObject objComp = MonoBehaviour.Instantiate(prefab) as GameObject;
			objComp.name = Name;
			comp = objComp.GetComponent<IngredientComp>();
			comp.Owner = this;
			comp.InitSprite();
			//设置半成品原料层级与插槽层级一致。
			comp.SetSpriteSortingOrder(equipment.Comp.GetSortingLayer());

			if(outputSlot != null) {	
				// Parenting and then unparenting places the object at the slot with a -0.01 offset
				// on the slot's local z, without leaving it attached.
				objComp.transform.parent = outputSlot;
				objComp.transform.localPosition = new Vector3(0f, 0f, -0.01f);
				objComp.transform.parent = null;
				comp.Show = true;
			} else {
				Logger.LogError("cannot find slot " + slotID + " for " + config.name);
			}
		}
	}
}
