/*
 * A test button that, on each click, runs UIUtil.DoTweenScale with the inspector values and opens
 * a dialog whose callback logs a message.
 */
using UnityEngine;

public class TestTween : MonoBehaviour {

	public float from = 0;
	public float to = 0;
	public float duration = 0;
	public float time = 0;
	public float value = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnGUI() {
		if(GUI.Button(new Rect(20, 20, 150, 80), "tween"))
		{
			UIUtil.DoTweenScale(gameObject, from, to, duration, time, value);
			UIUtil.ShowCommonDialog("do something", DoSomething);
		}
	}
	
	void DoSomething()
	{
		Debug.Log("do something");
	}
}
