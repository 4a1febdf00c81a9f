/*
 * Sets the UI root's manual height on Awake, so that the configured design width still fits
 * screens that are taller than the design aspect.
 */
using UnityEngine;
using System;

public class AutomaticAdaptation : MonoBehaviour {
	public int ManualWidth;

	public int ManualHeight;

	private UIRoot _UIRoot;

	void Awake(){
		_UIRoot=GetComponent<UIRoot>();

		float screenWidth=Screen.width;
		float screenHeight=Screen.height;
		float tmp=Convert.ToSingle(screenHeight)/screenWidth;
		float _manualWidth=Convert.ToSingle(ManualWidth);
		float _manualHeight=Convert.ToSingle(ManualHeight);
		float tmp2=_manualHeight/_manualWidth;
		// Example: design 1280x720 on a 1080x1920 screen gives 1.78 > 0.5625, so the height
		// becomes round(1280/1080*1920) = 2276.
		if(tmp>tmp2){
			_UIRoot.manualHeight=Mathf.RoundToInt(Convert.ToSingle(ManualWidth)/Screen.width*Screen.height);
		}else{
			_UIRoot.manualHeight=ManualHeight;
		}
	}
}
