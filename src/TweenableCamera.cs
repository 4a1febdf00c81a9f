/*
 * Animates the attached camera's orthographic size between 20 and 16 over one second through
 * iTween, which calls UpdateZoomingCamera with each tweened value.
 */
using UnityEngine;

public class TweenableCamera : MonoBehaviour {
	public Camera mainCam;

	float duration = 1.0F;
	// Use this for initialization
	void Start () {
		mainCam = this.gameObject.GetComponent<Camera>();
	}

	public void StartZoomIn()
	{
		// mainCam is filled from this object's Camera in Start, so a zoom does nothing if there is
		// none.
		if(mainCam!=null)
		{
			// Only the zoom-in names a completion callback, which fades in the battle UI if that
			// frame is active.
			iTween.ValueTo( this.gameObject, iTween.Hash("from", 20f,
				"to",16f,
				"onupdate","UpdateZoomingCamera",
				"easetype","easeInExpo", 
				"time", duration, 
				"oncomplete","OnZoomInFinished") );
		}
	}

	public void StartZoomOut()
	{
		if(mainCam!=null)
		{
			iTween.ValueTo( this.gameObject, iTween.Hash("from", 16f, 
				"to", 20f, "onupdate",
				"UpdateZoomingCamera",
				"easetype","easeInExpo", 
				"time", duration) );
		}
	}

	void OnZoomInFinished()
	{
		if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.BattleUIFrame)) {
            BattleUIFrame.Instance.FadeIn();
		}
	}

	void UpdateZoomingCamera(float v)
	{
		mainCam.orthographicSize = v;
	}
}
