/*
 * Shows one building in a list. Initialize loads an icon chosen by the building type, scales it
 * down and keeps the house id. A click then sends that id as a BagClickItemMsg.
 */
using UnityEngine;
using Sandbox;

//建筑机关工厂物品的代码
public class BuildingItemForCmd : MonoBehaviour {

	//建筑图标
	public UITexture icon;
	public UILabel buildingName;

    // 建筑Id
    public int buildingId;

    //初始化
    public void Initialize(CityBuilding building)
	{
		string path = "";

		// Building types count from zero but icon files count from one, padded to two digits: type
		// 0 loads building01 and type 12 loads building13.
		int id = building.buildingType + 1;
		if (id >= 10)
		{
			path = id.ToString();
		}
		else
		{
			path = "0" + id.ToString();
		}

		Texture2D icon_goods = Resources.Load<Texture2D>("City/building"+path);
		icon.mainTexture = icon_goods;

		// The icon is drawn at 90% of the texture's size, rounded down to whole pixels.
		icon.width = Mathf.FloorToInt((float)icon_goods.width * 0.9f );
		icon.height = Mathf.FloorToInt((float)icon_goods.height * 0.9f);
		buildingName.text = building.name;
        buildingId = building.houseId;
    }
	
	/// <summary>
	/// 单击逻辑
	/// </summary>
	void OnClick()
	{
        QuickParamMsg msg = new QuickParamMsg("BagClickItemMsg");
        msg._int = buildingId;

        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
	}
}
