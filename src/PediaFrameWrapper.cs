/*
 * Three-tab encyclopedia page: tab 0 lists ingredients, tab 1 skills and tab 2 dishes. Each tab is
 * built from game config into its own grid of PediaItem prefabs. Toggle changes go through
 * changeType, which records openType and calls RefreshPage to show that page and build its list
 * the first time. initializingToggle keeps changeType from reacting while InitFrame sets the
 * starting toggles.
 */
using UnityEngine;
using System.Collections.Generic;

public class PediaFrameWrapper : MonoBehaviour
{
    public List<UIToggle> choosetoggles = new List<UIToggle>();
    public UISprite[] chooseSprite;
    public UILabel[] chooseLabel;
    public UIWidget[] tagPages;

    /// <summary>
    /// True until InitFrame finishes; while it is true, changeType ignores toggle events.
    /// </summary>
    private bool initializingToggle = true;
    private int openType = 0;

    public UIGrid itemsGrid;
    public GameObject itemPrefab;

    public UIGrid skillsGrid;
    public GameObject skillPrefab;

    public UIGrid dishGrid;
    public GameObject dishPrefab;

    /// <summary>
    /// Tints used by ActiveToggle and DeactiveAllToggles. changeType marks tabs by sprite name
    /// instead.
    /// </summary>
    private Color togglenormal = new Color(124 / 255f, 159 / 255f, 244 / 255f, 1f);
    private Color toggledark = new Color(128 / 255f, 128 / 255f, 128 / 255f, 1f);

    void Awake()
    {
        // A blank placeholder prefab holds no tabs: the prefab's three (toggle and sprite "tab0".."tab2"
        // with a label, each calling changeType) and pages "page0".."page2", each holding its grid in
        // a clipped scroll view, are made here.
        if (choosetoggles.Count == 0)
        {
            UIUtil.MakeTabs(transform, 3, choosetoggles, out chooseSprite, out tagPages, changeType);
            chooseLabel = new UILabel[3];
            // Grids are matched to tabs by index: 0 items, 1 skills, 2 dishes. RefreshPage and
            // AddItem use the same order.
            UIGrid[] grids = { itemsGrid, skillsGrid, dishGrid };
            for (int i = 0; i < 3; i++)
            {
                chooseLabel[i] = transform.Find("tab" + i + "/label").GetComponent<UILabel>();
                Transform view = tagPages[i].transform.Find("scrollView");
                // The prefab's scroll view clipped its list with a panel, which the item layout reads.
                view.gameObject.AddComponent<UIPanel>();
                // Each grid is moved under its page's scroll view so the added panel clips it.
                grids[i].transform.parent = view;
            }
        }
    }

    void Start()
    {
        InitFrame();
    }

    void InitFrame()
    {
        // Any change callbacks from these assignments are ignored because initializingToggle is
        // still true. RefreshPage then opens page 0, since openType starts at 0.
        choosetoggles[0].value = true;
        choosetoggles[1].value = false;
        choosetoggles[2].value = false;
        initializingToggle = false;
        RefreshPage();
    }

    public void changeType()
    {
        if (!initializingToggle)
        {
            // UIToggle.current is the toggle whose change is being reported. Only the one turning
            // on switches the page; the one turning off just gets the common sprite.
            if (UIToggle.current.value == true)
            {
                int index = choosetoggles.IndexOf(UIToggle.current);
                openType = index;
                chooseSprite[index].spriteName = "ui_tab_current";
                RefreshPage();
            }
            else
            {
                int index = choosetoggles.IndexOf(UIToggle.current);
                chooseSprite[index].spriteName = "ui_tab_common";
            }
        }
    }

    /// <summary>
    /// Selects a tab in code by tint instead of by sprite name: every tab is dimmed, then idx is
    /// turned on and highlighted before its page refreshes.
    /// </summary>
    void ActiveToggle(int idx)
    {
        DeactiveAllToggles();
        choosetoggles[idx].value = true;
        chooseSprite[idx].color = togglenormal;
        chooseLabel[idx].color = togglenormal;
        openType = idx;

        RefreshPage();
    }

    void DeactiveAllToggles()
    {
        for (int i = 0; i < 3; i++)
        {
            choosetoggles[i].value = false;
            chooseSprite[i].color = toggledark;
            chooseLabel[i].color = toggledark;
        }
    }

    private void RefreshPage()
    {
        // Shows only the page for openType and builds its list. Values outside 0 to 2 change
        // nothing.
        switch (openType)
        {
            case 0:
                tagPages[0].gameObject.SetActive(true);
                tagPages[1].gameObject.SetActive(false);
                tagPages[2].gameObject.SetActive(false);
                InitAllIngredients();
                break;
            case 1:
                tagPages[0].gameObject.SetActive(false);
                tagPages[1].gameObject.SetActive(true);
                tagPages[2].gameObject.SetActive(false);
                InitAllSkills();
                break;
            case 2:
                tagPages[0].gameObject.SetActive(false);
                tagPages[1].gameObject.SetActive(false);
                tagPages[2].gameObject.SetActive(true);
                InitAllDishes();
                break;
            default:
                return;
        }
    }

    void InitAllIngredients()
    {
        // Each list is built once per wrapper; a grid that already has children is left as it is.
        if (itemsGrid.transform.childCount > 0)
            return;

        foreach (IngredientConfig val in App.Game.GDHolder.GetAllIngredientConfDic().Values)
        {
            // Ingredients in the dispose category are left out.
            if (val.kind != (int)Ingredient.IngredientCategory.dispose)
            {
                AddItem(val.name, val.id, (int)PediaType.INGREDIENT);
            }
        }

        UIPanel panel = NGUITools.FindInParents<UIPanel>(itemsGrid.gameObject);
        Vector2 CliperSize = panel.GetViewSize();
        Vector4 clipRegion = panel.baseClipRegion;
        // vertical reposition
        if (itemsGrid.arrangement == UIGrid.Arrangement.Horizontal &&
            itemsGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 pos = itemsGrid.transform.localPosition;
            // y is half the view height, minus half a cell, plus the clip centre's y. For example,
            // view height 500, cell height 120 and clip y 20 give 250 - 60 + 20 = 210.
            float posTemp = CliperSize.y * 0.5f - itemsGrid.cellHeight * 0.5f + clipRegion.y;
            itemsGrid.transform.localPosition = new Vector3(pos.x, posTemp, pos.z);
        }
    }

    void InitAllSkills()
    {
        if (skillsGrid.transform.childCount > 0)
            return;

        // Skill configs are grouped in lists, and every skill in every list gets an item.
        foreach (List<SkillConfig> val in App.Game.GDHolder.GetAllSkillConfDic().Values)
        {
            foreach (SkillConfig val2 in val)
            {
                AddItem(val2.name, val2.id, (int)PediaType.SKILL);
            }
        }

        UIPanel panel = NGUITools.FindInParents<UIPanel>(skillsGrid.gameObject);
        Vector2 CliperSize = panel.GetViewSize();
        Vector4 clipRegion = panel.baseClipRegion;
        // vertical reposition
        if (skillsGrid.arrangement == UIGrid.Arrangement.Horizontal &&
            skillsGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 pos = skillsGrid.transform.localPosition;
            // Same placement rule as the ingredient list.
            float posTemp = CliperSize.y * 0.5f - skillsGrid.cellHeight * 0.5f + clipRegion.y;
            skillsGrid.transform.localPosition = new Vector3(pos.x, posTemp, pos.z);
        }
    }

    void InitAllDishes()
    {
        if (dishGrid.transform.childCount > 0)
            return;

        foreach (DishConfig val in App.Game.GDHolder.GetAllDishConfDic().Values)
        {
            // Semi-products are not listed.
            if (val.bSemiProduct) continue; 
            AddItem(val.name, val.id, (int)PediaType.DISH);
        }

        UIPanel panel = NGUITools.FindInParents<UIPanel>(dishGrid.gameObject);
        Vector2 CliperSize = panel.GetViewSize();
        Vector4 clipRegion = panel.baseClipRegion;
        // vertical reposition
        if (dishGrid.arrangement == UIGrid.Arrangement.Horizontal &&
            dishGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 pos = dishGrid.transform.localPosition;
            float posTemp = CliperSize.y * 0.5f - dishGrid.cellHeight * 0.5f + clipRegion.y;
            dishGrid.transform.localPosition = new Vector3(pos.x, posTemp, pos.z);
        }
    }

    /// <summary>
    /// type picks both the prefab and the grid, and any other type creates nothing. Each prefab
    /// must carry a PediaItem, which receives the id and type.
    /// </summary>
    void AddItem(string name, int id, int type)
    {
        GameObject go = null;
        if (type == (int)PediaType.INGREDIENT)
        {
            go = (GameObject)GameObject.Instantiate(itemPrefab);
            go.transform.parent = itemsGrid.transform;
        }
        else if (type==(int)PediaType.SKILL)
        {
            go = (GameObject)GameObject.Instantiate(skillPrefab);
            go.transform.parent = skillsGrid.transform;
        }
        else if (type == (int)PediaType.DISH)
        {
            go = (GameObject)GameObject.Instantiate(dishPrefab);
            go.transform.parent = dishGrid.transform;
        }

        if (go != null)
        {
            // Assigning parent keeps world scale, so local scale is reset to 1 under the grid.
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.GetComponent<PediaItem>().Initialized(id, type);
        }
    }
}
