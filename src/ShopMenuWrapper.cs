/*
 * Builds the price list for the shop selected in ShopBrowserFrame. Each refresh clears the grid's
 * old rows, copies the shop's dishesOnMenu and makes one priceListPrefab row per dish. A header
 * row, made from the same prefab, goes in before each change of dish category. The grid is then
 * repositioned and, if it is vertical and pivoted at the top, moved within its panel. A separate
 * pair of methods advances the newbie guide one second after they are triggered.
 */
using System.Collections.Generic;
using UnityEngine;
using Sandbox;

public class ShopMenuWrapper : MonoBehaviour {

    private List<PBViewDish> dishes = new List<PBViewDish>();
    public UIGrid priceListGrid;
    public GameObject priceListPrefab;

	// Use this for initialization
	void Awake () {
	}
	
    void RefreshUI() {
        InitPriceList();
    }

    /// <summary>
    /// The shop is read from ShopBrowserFrame at every refresh, so the list always follows the
    /// current selection rather than a cached one.
    /// </summary>
    void InitPriceList()
    {


        PBViewShop shop = ShopBrowserFrame.Instance.SelectedShop;

        // Rows of an earlier refresh are destroyed and detached, so each refresh lists the menu once.
        for (int i = 0; i < priceListGrid.transform.childCount; i++)
        {
            Destroy(priceListGrid.transform.GetChild(i).gameObject);
        }
        // Destroy only takes effect at the end of the frame. Without DetachChildren, the old rows
        // would still be children when Reposition runs and would be laid out among the new ones.
        priceListGrid.transform.DetachChildren();

        dishes.Clear();
        dishes.AddRange(shop.dishesOnMenu);


        // A header is added whenever a dish's category differs from the previous dish's. For
        // categories 1,1,2,1 the headers come out 1,2,1. Starting at 0 means a first dish of
        // category 0 gets no header.
        int lastCategory = 0;
        for (int i = 0; i < dishes.Count; i++)
        {
            PBViewDish dish = dishes[i];

            DishConfig dc = App.Game.GDHolder.GetDishConfig(dish.type);
            if (lastCategory != dc.category)
            {
                lastCategory = dc.category;
                AddPriceCategoryItem(lastCategory);
            }
            AddPriceItem(dish);
        }

        priceListGrid.Reposition();

        // scroll the grid to the first item.
        Vector2 panelViewSize = NGUITools.FindInParents<UIPanel>(priceListGrid.gameObject).GetViewSize();
        // Only a vertical grid pivoted at its top is moved. Its y becomes half the panel's view
        // height, so a 600-unit-high view puts the grid at y = 300.
        if (priceListGrid.arrangement == UIGrid.Arrangement.Vertical && priceListGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 start = priceListGrid.transform.localPosition;
            float offset = panelViewSize.y * 0.5f + 0.0f;
            priceListGrid.transform.localPosition = new Vector3(start.x, offset, start.z);
        }
    }

    private void AddPriceItem(PBViewDish vd)
    {
        GameObject item = GameObject.Instantiate(priceListPrefab) as GameObject;
        var script = item.GetComponent<PriceItem>();
        script.Init(vd);
        item.transform.parent = priceListGrid.transform;
        item.transform.localScale = new Vector3(1, 1, 1);

        // this is nasty code, but I don't have more time to fix the rendering order issue.
        item.GetComponent<BoxCollider>().center = new Vector3(50.0f, 0, 0);
    }

    /// <summary>
    /// Category numbers 1 to 8 map to fixed header texts. Any other value falls to default and
    /// yields a header row with empty text.
    /// </summary>
    private void AddPriceCategoryItem(int category)
    {
        GameObject item = GameObject.Instantiate(priceListPrefab) as GameObject;
        var script = item.GetComponent<PriceItem>();

        string strDes= "";
        switch(category)
        {
            default:
                break;
            case 1: strDes = "---茶---";break;
            case 2: strDes = "---水果茶---"; break;
            case 3: strDes = "---果汁---"; break;
            case 4: strDes = "---奶盖茶---"; break;
            case 5: strDes = "---冰沙---"; break;
            case 6: strDes = "---奶昔---"; break;
            case 7: strDes = "---奶茶---"; break;
            case 8: strDes = "---特供---"; break;
        }

        script.Init(strDes);
        item.transform.parent = priceListGrid.transform;
        item.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Invoke finds DoNextNBStep by its name string, so renaming that method stops the guide from
    /// advancing. The step moves on one second after this call.
    /// </summary>
    void PendingDoNextNBStep()
    {
        Invoke("DoNextNBStep", 1.0f);
    }

    void DoNextNBStep()
    {
        App.Game.NewbieGuideMgr.NextStep();
    }
}
