/*
 * Builds the selected shop's price list from the dishes on its menu. Each refresh clears the grid
 * and takes a fresh copy of the menu. It then walks the dishes in order and adds a category header
 * row each time a dish's configured category differs from the one before, followed by one row for
 * the dish itself. Headers and dishes come from the same prefab, given either a string or a dish.
 * Finally the grid is repositioned and, if it is a top-pivoted vertical grid, shifted within the
 * enclosing panel's view.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Linq; // 用于 Linq

public class ShopCreateItemWrapper : MonoBehaviour {
    public UIGrid priceListGrid;
    public GameObject priceListPrefab;

    void Awake() {
    }

    /// <summary>
    /// Nothing in this class calls this method. The frames in this document reach their wrapper's
    /// RefreshUI by name through CallWapperFunction.
    /// </summary>
    void RefreshUI() {
        InitPriceList();
    }

    private void InitPriceList() {
        PBViewShop vs = ShopBrowserFrame.Instance.SelectedShop;
        Transform gridTrans = priceListGrid.transform;
        // The loop runs from the last child down to the first, so removing children does not shift
        // the indices still to be visited. Each child is detached before Destroy because Destroy
        // only takes effect at the end of the frame, and Reposition below would otherwise still
        // lay out the old rows.
        for (int c = gridTrans.childCount - 1; c >= 0; c--) {
            Transform child = gridTrans.GetChild(c);
            child.parent = null;
            Destroy(child.gameObject);
        }
        dishes.Clear();
        dishes.AddRange(vs.dishesOnMenu);
        // The starting value 0 gives the first dish a header unless its category is 0. Headers
        // mark each change between neighbouring dishes rather than each distinct category:
        // categories 1,1,2,1 give a header before rows 1, 3 and 4, so seven rows in all.
        int cateType = 0;
        for (int i = 0; i < dishes.Count; i++) {
            PBViewDish vd = dishes[i];
            DishConfig dc = App.Game.GDHolder.GetDishConfig(vd.type);
            if (cateType != dc.category) {
                cateType = dc.category;
                AddPriceCategoryItem(cateType);
            }

            AddPriceItem(vd);
        }
        priceListGrid.Reposition();
        Vector2 viewSize = NGUITools.FindInParents<UIPanel>(priceListGrid.gameObject).GetViewSize();
        // With a top pivot, y is set to half the view height, so a 600-high view puts the grid at
        // y = 300. The x and z positions are kept.
        if (priceListGrid.arrangement == UIGrid.Arrangement.Vertical && priceListGrid.pivot == UIWidget.Pivot.Top) {
            Vector3 localPos = priceListGrid.transform.localPosition;
            float y = viewSize.y * 0.5f + 0f;
            priceListGrid.transform.localPosition = new Vector3(localPos.x, y, localPos.z);
        }
    }

    private void AddPriceItem(PBViewDish vd) {
        GameObject ts = GameObject.Instantiate(priceListPrefab);
        ShopCreateFoodItem foodItem = ts.GetComponent<ShopCreateFoodItem>();
        foodItem.Init(vd);
        ts.transform.parent = priceListGrid.transform;
        ts.transform.localScale = new Vector3(1, 1, 1);

        BoxCollider boxCollider = ts.GetComponent<BoxCollider>();
        // Only dish rows get this collider offset. Header rows keep the prefab's own collider.
        boxCollider.center = new Vector3(50f, 0f, 0f);
    }

    private void AddPriceCategoryItem(int category) {
        GameObject ts = GameObject.Instantiate(priceListPrefab);
        ShopCreateFoodItem foodItem = ts.GetComponent<ShopCreateFoodItem>();
        // Any category outside 1–8 leaves the header text empty.
        string s = "";
        switch (category) {
        case 1:
            s = "---茶---";
            break;
        case 2:
            s = "---水果茶---";
            break;
        case 3:
            s = "---果汁---";
            break;
        case 4:
            s = "---奶盖茶---";
            break;
        case 5:
            s = "---冰沙---";
            break;
        case 6:
            s = "---奶昔---";
            break;
        case 7:
            s = "---奶茶---";
            break;
        case 8:
            s = "---特供---";
            break;
        }
        foodItem.Init(s);
        ts.transform.parent = priceListGrid.transform;
        ts.transform.localScale = new Vector3(1, 1, 1);
    }


    /// <summary>
    /// This list is refilled from the shop's menu on every refresh and is read only by
    /// InitPriceList.
    /// </summary>
    private List<PBViewDish> dishes = new List<PBViewDish>();
}
