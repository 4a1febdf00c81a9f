/*
 * Drives the kitchen screen. It has ingredient slots of three kinds (tea 1, fruit 2, misc 3),
 * single equipment slots, and a bottom area that shows one of three panels: brief, ingredient
 * chooser or equipment info. InitIngredients paints every slot from the selected shop's
 * ingredients and equipment, then returns to the brief panel. A click on a slot selects it and
 * opens the matching panel. Choosing an ingredient moves it into the selected slot and refreshes
 * the shop menu through DataSysUser. Equipment selection is mirrored into
 * ShopKitchenFrame.Instance, where the upgrade handler reads it.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Linq; // 用于 Linq
public class ShopKitchenWrapper : MonoBehaviour {
    public KitchenSlotItem[] teaSlots;
    public KitchenSlotItem[] miscSlots;
    public KitchenSlotItem[] fruitSlots;
    public KitchenSlotItem teapotSlot;
    public KitchenSlotItem iceMakerSlot;
    public KitchenSlotItem blenderSlot;
    public KitchenSlotItem juiceMakerSlot;
    public KitchenSlotItem ovenSlot;
    public KitchenSlotItem icecreamMakerSlot;
    public Transform bottomBriefTrans;
    public Transform bottomAvailableIngredientList;
    public Transform bottomEquipInfoTrans;
    public UILabel bottonEquipTitle;
    public UILabel bottonEquipUpgradeInfo;
    public GameObject bottomEquipUpgradeBtn;
    public GameObject ingredient2ChoosePrefab;
    public UIGrid ingredient2ChooseGrid;
    public UILabel lb_equipmentUpgrade;

    /// <summary>
    /// Null means nothing is selected. currentSelectedSlotType keeps the kind (1–3) of the last
    /// ingredient slot clicked, and equipment clicks do not change it.
    /// </summary>
    private KitchenSlotItem currentSelectedSlot;
    private int currentSelectedSlotType;

    // Use this for initialization
    void Start () {
        // A blank placeholder prefab holds no ingredient slots: three of each kind are made here,
        // numbered as the prefab numbers them (kind * 10 + 1-based index).
        if (teaSlots.Length == 0) {
            teaSlots = MakeSlots("teaSlot", 1);
            fruitSlots = MakeSlots("fruitSlot", 2);
            miscSlots = MakeSlots("miscSlot", 3);
        }
        // The screen opens on the brief panel, with the chooser and the equipment info hidden.
        bottomBriefTrans.gameObject.SetActive(true);
        bottomAvailableIngredientList.gameObject.SetActive(false);
        bottomEquipInfoTrans.gameObject.SetActive(false);
        InitIngredients();
    }

    public void InitIngredients() {
        PBViewShop vs = ShopBrowserFrame.Instance.SelectedShop;
        foreach (PBViewShopIngedient vi in vs.ingredients) {
            // A stored slotID is the 1-based index within the ingredient's kind, and 0 or below
            // means not placed. A tea ingredient with slotID 2 paints teaSlots[1].
            if (vi.slotID <= 0) {
                continue;
            }
            IngredientConfig ic = App.Game.GDHolder.GetIngredientConfig(vi.type);
            if (ic == null) {
                continue;
            }
            // Ingredients whose kind is not 1, 2 or 3 are not painted.
            if (ic.kind == 1) {
                teaSlots[vi.slotID - 1].RefreshUI(vi.type, vi.count);
            } else if (ic.kind == 2) {
                fruitSlots[vi.slotID - 1].RefreshUI(vi.type, vi.count);
            }
            if (ic.kind == 3) {
                miscSlots[vi.slotID - 1].RefreshUI(vi.type, vi.count);
            }
        }

        // reset equipment slots to not bought
        EquipmentConfig ec = App.Game.GDHolder.GetEquipConfig(GameConfig.EquipmentId_Teapot);
        // Four equipment slots are first reset to "not bought" with their configured names. Owned
        // equipment in the loop below then overwrites them. The oven and ice-cream maker slots are
        // not touched here.
        teapotSlot.ResetEquipToNotBought(ec.name);
        ec = App.Game.GDHolder.GetEquipConfig(GameConfig.EquipmentId_JuiceMaker);
        juiceMakerSlot.ResetEquipToNotBought(ec.name);
        ec = App.Game.GDHolder.GetEquipConfig(GameConfig.EquipmentId_Blender);
        blenderSlot.ResetEquipToNotBought(ec.name);
        ec = App.Game.GDHolder.GetEquipConfig(GameConfig.EquipmentId_IceMaker);
        iceMakerSlot.ResetEquipToNotBought(ec.name);

                // The level label is set for all four equipment types. Sprite groups are switched
                // only for the teapot and the juice maker, and a level other than the three
                // constants leaves the sprites as they were.
                foreach (PBViewShopEquipment ve in vs.equipments)
        {
            if (ve.type == GameConfig.EquipmentId_Teapot)
            {
                teapotSlot.idleLabel.text = UIUtil.GetLevelString(ve.level);
                if (ve.level == ShopConfig.SHOP_LEVEL_ONE)
                {
                    teapotSlot.spriteGroupForLv1.SetActive(true);
                    teapotSlot.spriteGroupForLv2.SetActive(false);
                    teapotSlot.spriteGroupForLv3.SetActive(false);
                }
                else if (ve.level == ShopConfig.SHOP_LEVEL_TWO)
                {
                    teapotSlot.spriteGroupForLv1.SetActive(false);
                    teapotSlot.spriteGroupForLv2.SetActive(true);
                    teapotSlot.spriteGroupForLv3.SetActive(false);
                }
                else if (ve.level == ShopConfig.SHOP_LEVEL_THREE)
                {
                    teapotSlot.spriteGroupForLv1.SetActive(false);
                    teapotSlot.spriteGroupForLv2.SetActive(false);
                    teapotSlot.spriteGroupForLv3.SetActive(true);
                }
            }
            else if (ve.type == GameConfig.EquipmentId_JuiceMaker)
            {
                juiceMakerSlot.idleLabel.text = UIUtil.GetLevelString(ve.level);
                if (ve.level == ShopConfig.SHOP_LEVEL_ONE)
                {
                    juiceMakerSlot.spriteGroupForLv1.SetActive(true);
                    juiceMakerSlot.spriteGroupForLv2.SetActive(false);
                    juiceMakerSlot.spriteGroupForLv3.SetActive(false);
                }
                else if (ve.level == ShopConfig.SHOP_LEVEL_TWO)
                {
                    juiceMakerSlot.spriteGroupForLv1.SetActive(false);
                    juiceMakerSlot.spriteGroupForLv2.SetActive(true);
                    juiceMakerSlot.spriteGroupForLv3.SetActive(false);
                }
                else if (ve.level == ShopConfig.SHOP_LEVEL_THREE)
                {
                    juiceMakerSlot.spriteGroupForLv1.SetActive(false);
                    juiceMakerSlot.spriteGroupForLv2.SetActive(false);
                    juiceMakerSlot.spriteGroupForLv3.SetActive(true);
                }
            }
            if (ve.type == GameConfig.EquipmentId_Blender) {
                blenderSlot.idleLabel.text = UIUtil.GetLevelString(ve.level);
            }
            if (ve.type == GameConfig.EquipmentId_IceMaker) {
                iceMakerSlot.idleLabel.text = UIUtil.GetLevelString(ve.level);
            }
        }

        // Every repaint ends by clearing the selection and showing the brief panel.
        this.OnClickAtISpace();
    }

    /// <summary>
    /// Slot ids 1–6 map to the six equipment slots. Any other id unselects the previous slot but
    /// leaves it in currentSelectedSlot, with equipType 0.
    /// </summary>
    public void OnClickAtEquipment(int slotID) {
        if (currentSelectedSlot != null) {
            currentSelectedSlot.UnSelect();
        }
        int equipType = 0;
        if (slotID == 1) {
            currentSelectedSlot = teapotSlot;
            equipType = GameConfig.EquipmentId_Teapot;
        } else if (slotID == 2) {
            currentSelectedSlot = juiceMakerSlot;
            equipType = GameConfig.EquipmentId_JuiceMaker;
        } else if (slotID == 3) {
            currentSelectedSlot = iceMakerSlot;
            equipType = GameConfig.EquipmentId_IceMaker;
        } else if (slotID == 4) {
            currentSelectedSlot = blenderSlot;
            equipType = GameConfig.EquipmentId_Blender;
        } else if (slotID == 5) {
            currentSelectedSlot = ovenSlot;
            equipType = GameConfig.EquipmentId_Oven;
        } else if (slotID == 6) {
            currentSelectedSlot = icecreamMakerSlot;
            equipType = GameConfig.EquipmentId_IcecreamMaker;
        }
        bottomBriefTrans.gameObject.SetActive(false);
        bottomAvailableIngredientList.gameObject.SetActive(false);
        bottomEquipInfoTrans.gameObject.SetActive(true);

        // The first owned equipment of this type is used. Null means the shop does not own it.
        PBViewShopEquipment vse = null;
        foreach (PBViewShopEquipment ve in ShopBrowserFrame.Instance.SelectedShop.equipments) {
            if (ve.type == equipType) {
                vse = ve;
                break;
            }
        }

        ShopKitchenFrame.Instance.selectedViewEquipment = vse;
        EquipmentConfig ec = App.Game.GDHolder.GetEquipConfig(equipType);
        int lv;
        // An owned level-2 item looks up the level-3 config to show the upgrade cost. An unowned
        // item looks up level one to show the purchase price. A null config means there is no next
        // level.
        if (vse != null) {
            bottonEquipTitle.text = ec.name + UIUtil.GetLevelString(vse.level);
            lv = vse.level + 1;
        } else {
            bottonEquipTitle.text = ec.name;
            lv = ShopConfig.SHOP_LEVEL_ONE;
        }
        ObjectLevelConfig upgrade = App.Game.GDHolder.GetObjectLevelConfig(equipType, lv);
        if (upgrade != null) {
            if (vse != null) {
                ObjectLevelConfig current = App.Game.GDHolder.GetObjectLevelConfig(vse.type, vse.level);
                bottonEquipUpgradeInfo.text = "[333333]升级到等级" + lv + " 需要花费 " + GameConfig.highLightColorCode + upgrade.upgradeCost + "[-]\n";
                bottomEquipUpgradeBtn.SetActive(true);
                // Only the stats that change between levels are appended.
                if (current.objectCount != upgrade.objectCount) {
                    bottonEquipUpgradeInfo.text += "数量 " + GameConfig.highLightColorCode + current.objectCount + "->" + upgrade.objectCount + "[-]";
                }
                if (current.outputCount != upgrade.outputCount) {
                    bottonEquipUpgradeInfo.text += "制作份数" + GameConfig.highLightColorCode + current.outputCount + "->" + upgrade.outputCount + "[-]";
                }
                if (current.productionStepTime != upgrade.productionStepTime) {
                    bottonEquipUpgradeInfo.text += "制作时间 " + GameConfig.highLightColorCode + current.productionStepTime + "->" + upgrade.productionStepTime + "[-]";
                }
                lb_equipmentUpgrade.text = "升级";
                
            } else {
                bottonEquipUpgradeInfo.text = "[333333]购买需要花费 " + GameConfig.highLightColorCode + upgrade.upgradeCost + "[-]\n";
                // Only the buy branch sets newEquipmentToBuy. When owned equipment is selected,
                // the frame acts on selectedViewEquipment first.
                ShopKitchenFrame.Instance.newEquipmentToBuy = equipType;
                bottomEquipUpgradeBtn.SetActive(true);
                lb_equipmentUpgrade.text = "购买";
            }
        } else {
            bottonEquipUpgradeInfo.text = "[333333]已经达到最高等级";
            bottomEquipUpgradeBtn.SetActive(false);
        }
        // Every branch opens with the [333333] colour, and this closes it.
        bottonEquipUpgradeInfo.text += "[-]";
    }

    public void OnClickAtIngredientSlot(int slotID) {
        // The rows are detached before Destroy so that Reposition below sees only the newly
        // created rows.
        ingredient2ChooseGrid.transform.DetachChildren();
        foreach (Transform t in ingredientList) {
            Destroy(t.gameObject);
        }
        ingredientList.Clear();
        bottomBriefTrans.gameObject.SetActive(false);
        bottomAvailableIngredientList.gameObject.SetActive(true);
        bottomEquipInfoTrans.gameObject.SetActive(false);

        // Slot 23 decodes to kind 2 and index 2, which is the third fruit slot. Any kind other
        // than 1 or 2 selects from the misc slots.
        var slotKindValue = slotID / 10;
        var slotIndex = (slotID % 10) - 1;
        Logger.Log("slot kind " + slotKindValue + ", index " + slotIndex);
        if (currentSelectedSlot != null) {
            currentSelectedSlot.UnSelect();
        }
        if (slotKindValue == 1) {
            currentSelectedSlot = teaSlots[slotIndex];
        } else if (slotKindValue == 2) {
            currentSelectedSlot = fruitSlots[slotIndex];
        } else {
            currentSelectedSlot = miscSlots[slotIndex];
        }
        currentSelectedSlotType = slotKindValue;

        // Both frame fields are cleared, so the upgrade button does nothing while an ingredient
        // slot is selected.
        ShopKitchenFrame.Instance.selectedViewEquipment = null;
        ShopKitchenFrame.Instance.newEquipmentToBuy = 0;

        PBViewShop vs = ShopBrowserFrame.Instance.SelectedShop;
        // Every ingredient of the slot's kind is listed, including ones already placed in other
        // slots.
        foreach (PBViewShopIngedient vi in vs.ingredients) {
            IngredientConfig ic = App.Game.GDHolder.GetIngredientConfig(vi.type);
            if (ic.kind != slotKindValue) {
                continue;
            }
            GameObject ts = GameObject.Instantiate(ingredient2ChoosePrefab);
            ts.transform.parent = ingredient2ChooseGrid.transform;
            ts.transform.localScale = new Vector3(1, 1, 1);
            ts.transform.localPosition = Vector3.zero;

            Ingredient2ChooseItem item = ts.GetComponent<Ingredient2ChooseItem>();
            item.Init(ic, vi);
            ingredientList.Add(item.transform);
        }
        ingredient2ChooseGrid.Reposition();
    }

    /// <summary>
    /// The frame's equipment selection is cleared only when a slot was selected.
    /// </summary>
    public void OnClickAtISpace() {
        bottomBriefTrans.gameObject.SetActive(true);
        bottomAvailableIngredientList.gameObject.SetActive(false);
        bottomEquipInfoTrans.gameObject.SetActive(false);
        if (currentSelectedSlot != null) {
            currentSelectedSlot.UnSelect();
            currentSelectedSlot = null;
            ShopKitchenFrame.Instance.selectedViewEquipment = null;
        }
    }

    public void OnSelectNewIngredient(int newIngredientTyp) {
        if (currentSelectedSlot == null) {
            return;
        }
        foreach (PBViewShopIngedient vi in ShopBrowserFrame.Instance.SelectedShop.ingredients) {
            // Stored slot IDs hold only the index digit, so the kind is matched as well.
            if (vi.slotID == currentSelectedSlot.slotId % 10) {
                IngredientConfig ic = App.Game.GDHolder.GetIngredientConfig(vi.type);
                if (ic != null && ic.kind == currentSelectedSlotType) {
                    vi.slotID = -1;
                }
            }
        }
        // If the chosen ingredient sat in another slot, that slot is blanked before the ingredient
        // moves. The blanked slot is looked up by currentSelectedSlotType. The index is stored
        // without the kind, so slot 23 stores 3.
        foreach (PBViewShopIngedient vi in ShopBrowserFrame.Instance.SelectedShop.ingredients) {
            if (vi.type == newIngredientTyp) {
                if (vi.slotID > 0) {
                    var oldSlotIndex = vi.slotID - 1;
                    if (currentSelectedSlotType == 1) {
                        teaSlots[oldSlotIndex].RefreshUI(0, 0);
                    } else if (currentSelectedSlotType == 2) {
                        fruitSlots[oldSlotIndex].RefreshUI(0, 0);
                    } else {
                        miscSlots[oldSlotIndex].RefreshUI(0, 0);
                    }
                }
                vi.slotID = currentSelectedSlot.slotId % 10;
                currentSelectedSlot.RefreshUI(newIngredientTyp, vi.count);
            }
        }
        DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        PBViewShop vs = ShopBrowserFrame.Instance.SelectedShop;
        // The changed slot assignments are handed to the user data system, which refreshes the
        // shop menu.
        dataSysUser.RefreshShopMenu(vs);
    }

    /// <summary>
    /// This is reached by name from ShopKitchenFrame and advances the guide after a one-second
    /// delay.
    /// </summary>
    private void PendingDoNextNBStep() {
        Invoke("DoNextNBStep", 1.0f);
    }

    private void DoNextNBStep() {
        App.Game.NewbieGuideMgr.NextStep();
    }

    /// <summary>
    /// These are the chooser rows from the last ingredient-slot click. The next click destroys
    /// them.
    /// </summary>
    private List<Transform> ingredientList = new List<Transform>();

    /// <summary>
    /// Finds the children name1 to name3. For "fruitSlot2" with kind 2, the slotId is 22.
    /// </summary>
    KitchenSlotItem[] MakeSlots(string name, int kind) {
        KitchenSlotItem[] slots = new KitchenSlotItem[3];
        for (int i = 0; i < slots.Length; i++) {
            slots[i] = transform.Find(name + (i + 1)).GetComponent<KitchenSlotItem>();
            slots[i].slotId = kind * 10 + i + 1;
            slots[i].bIngredientSlot = true;
        }
        return slots;
    }
}
