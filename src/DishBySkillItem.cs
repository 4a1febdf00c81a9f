/*
 * Shows a dish name from its config. On click it hands the config to the dish detail frame through
 * a static field and then activates that frame.
 */
using UnityEngine;

/// <summary>
/// 菜谱技能中每一道菜的基础显示物体
/// </summary>
public class DishBySkillItem : MonoBehaviour {

    private int dishId;     //菜品ID

    public UILabel dishName;    //菜品名称

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="dishId">菜品ID</param>
    public void Init(int dishId)
    {
        this.dishId = dishId;

        //显示菜品名称
        DishConfig cfg = App.Game.GDHolder.GetDishConfig(this.dishId);
        dishName.text = cfg.name;
    }


    void OnClick()
    {
        // The config is looked up again from the id stored by Init, so Init must run before any
        // click.
        CheckDishDetailFrame.dishCfg = App.Game.GDHolder.GetDishConfig(dishId);
        App.Game.GUIFrameMgr.Active(GUIFrameID.ShopCheckDishDetail);
    }
}
