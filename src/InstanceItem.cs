/*
 * One selectable map entry. Init stores the id and name, a click broadcasts the id, and Refresh
 * highlights the entry whose id matches the selection.
 */
using UnityEngine;
/// <summary>
/// 挑战副本框中，代表副本地图的物品
/// </summary>
public class InstanceItem : MonoBehaviour {

    public UISprite selectedBg;
	public UILabel instanceName;
	public UISprite outerFrame;	//小地图的外边框

	//代表副本地图的ID
	private int instanceId;

	// Use this for initialization
	void Start () {
	}

	public void Init(string name, int id)
	{
		instanceId = id;
		instanceName.text = name;
		//默认地图设置为所选地图
		if (id == 910101)
        {
            selectedBg.enabled = true;
			// The click message is sent during Init, so the default map is announced without user
			// input.
			OnClick();
		}
		else
        {
            selectedBg.enabled = false;
		}
	}

	void OnClick()
	{
		QuickParamMsg msg = new QuickParamMsg("BtnSelectInstanceMsg");
		msg._int = instanceId;
		App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
	}

	public void Refresh(int selectedId)
	{
		// The selected entry turns its frame and name orange (1, 0.4, 0), and every other entry
		// goes back to white.
		if ( instanceId == selectedId)
        {
            selectedBg.enabled = true;
			outerFrame.color = new Color(1, 0.4f, 0);
			instanceName.color = new Color(1, 0.4f, 0);
		}
		else
        {
            selectedBg.enabled = false;
			outerFrame.color = new Color(1, 1, 1);
			instanceName.color = new Color(1, 1, 1);
		}
	}
}
