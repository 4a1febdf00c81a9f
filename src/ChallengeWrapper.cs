/*
 * Shows the first challenge level of the current world effect: its name, its description, its date
 * and the player's ticket count, then one dish card for each distinct dish that any customer of
 * that level wants. Start loads the instance config into cfg before InitDishList runs, because the
 * list is built from cfg's customers. InitDishList collects dish ids in first-seen order and
 * creates one card per id through AddItem. It then moves the grid so its top row lies inside the
 * panel's clipped view.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeWrapper : MonoBehaviour
{
    public UILabel lb_name;
    public UILabel lb_desc;
    public UILabel lb_date;

    public UIGrid dishGrid;
    public GameObject dishPrefab;

    /// <summary>
    /// Instance config of the challenge level, set in Start; InitDishList reads its customers, so
    /// it must be set before the list is built.
    /// </summary>
    InstanceConfig cfg;

    // Use this for initialization
    void Start()
    {
        DataSysUser userData = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        cfg = App.Game.GDHolder.GetInstanceConfig(App.Game.World.currentWorldEffect.challengeLevels[0]);
        lb_name.text = "挑战！ " + cfg.name;
        lb_desc.text = cfg.description;
        lb_date.text = "日期： " + cfg.date + "   入场券：" + userData.viewUser.challengeTickets;

        InitDishList();
    }

    void InitDishList()
    {
        List<int> dishes = new List<int>();

        foreach (var item in cfg.customers)
        {
            foreach (var dish in item.dishesWanted)
            {
                // The Contains check keeps each id once, in first-seen order: customers wanting
                // [3, 5] and [5, 7] give [3, 5, 7].
                if (!dishes.Contains(dish))
                {
                    dishes.Add(dish);
                }
            }
        }

        foreach (var dish in dishes)
        {
            // This local cfg is the dish config and hides the instance-config field inside this
            // loop.
            DishConfig cfg = App.Game.GDHolder.GetDishConfig(dish);
            AddItem(cfg.name, cfg.id, 3);

        }

        // adjust vertical position
        UIPanel panel = NGUITools.FindInParents<UIPanel>(dishGrid.gameObject);
        Vector2 viewSize = panel.GetViewSize();
        Vector4 clipRegion = panel.baseClipRegion;

        // Only a horizontal grid with a top pivot is moved; any other layout keeps its position
        // from the scene.
        if (dishGrid.arrangement == UIGrid.Arrangement.Horizontal && dishGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 originLocalPos = dishGrid.transform.localPosition;

            // Places the top row's centre half a cell below the top edge of the view, offset by
            // the clip centre. For example, view height 400, cell height 100 and clip y 20 give
            // 200 - 50 + 20 = 170.
            float newTopYPos = viewSize.y * 0.5f - dishGrid.cellHeight * 0.5f + clipRegion.y;
            dishGrid.transform.localPosition = new Vector3(originLocalPos.x, newTopYPos, originLocalPos.z);
        }
    }


    void AddItem(string name, int id, int type)
    {
        GameObject obj = null;

        obj = GameObject.Instantiate(dishPrefab) as GameObject;
        // Setting parent keeps the world transform, so the local scale is reset to 1 below to
        // match the grid.
        obj.transform.parent = dishGrid.transform;


        if (obj != null)
        {
            obj.transform.localScale = new Vector3(1, 1, 1);
            PediaItem pedia = obj.GetComponent<PediaItem>();
            pedia.Initialized(id, type);
        }
    }
}
