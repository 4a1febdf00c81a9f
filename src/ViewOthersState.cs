/*
 * Game state that opens the city block frame on enter and closes it on exit, and applies the
 * world's current weather through the weatherController on the object named Main Camera.
 * RefreshWeather reapplies the weather later and does nothing until Enter has found the
 * controller. The param class carries no data.
 */
using UnityEngine;

internal class ViewOthersStateParam : GameStateParam
{
	public ViewOthersStateParam()
	{
	}
}

public class ViewOtherState : GameState
{
	public weatherController weatherMgr;

	public ViewOtherState(int id)
		: base(id)
	{
	}

	public override void Enter(GameStateParam param)
	{
		Debug.Log("ViewOthers State Begin...");
		App.Game.GUIFrameMgr.Active(GUIFrameID.CityBlockFrame);
		GameObject gameObject = GameObject.Find("Main Camera");
		weatherMgr = gameObject.GetComponent<weatherController>();

		weatherMgr.SetWeather(App.Game.World.currentWeatherType);
	}
	
	public void RefreshWeather()
	{
		if (weatherMgr != null)
		{
			weatherMgr.SetWeather(App.Game.World.currentWeatherType);
		}
	}

	public override void Exit()
	{
		App.Game.GUIFrameMgr.DeActive(GUIFrameID.CityBlockFrame);
	}

	private void InitCam()
	{
		GameObject gameObject = GameObject.Find("Main Camera");
		UICamera uICamera = gameObject.AddComponent<UICamera>();
		int value = LayerMask.NameToLayer("BuildingMenu");
		// The shift turns a layer index into a one-bit mask, so layer 8 becomes 256 and the UI
		// camera takes events from that layer alone.
		uICamera.eventReceiverMask = 1 << value;
		App.Game.LogicSceneMgr.Camera.UnityCamera = gameObject.GetComponent<Camera>();
		NormalCamAIParam normalCamAIParam = new NormalCamAIParam();
		normalCamAIParam.positon = gameObject.transform.localPosition;
		normalCamAIParam.rotation = gameObject.transform.localRotation;
		normalCamAIParam.near = App.Game.LogicSceneMgr.Camera.UnityCamera.nearClipPlane;
		normalCamAIParam.far = App.Game.LogicSceneMgr.Camera.UnityCamera.farClipPlane;
		// Activating and then updating camera AI 1 with the same values starts it at the camera's
		// current position, rotation and clip planes.
		App.Game.LogicSceneMgr.Camera.ActiveCameraAI(1, normalCamAIParam);
		App.Game.LogicSceneMgr.Camera.UpdateCameraAI(1, normalCamAIParam);
	}

	public override void Update()
	{
	}
}
