/*
 * Cycles a material's _Color1 by ramping one RGB channel at a time, in the order and direction
 * given by two parallel arrays, with each step lasting singeChannelChangeDuration seconds.
 */
using UnityEngine;

public class GradiantColorChange : MonoBehaviour {

	public int[] ChannelChangeSignOrder = new int[]{1, -1, 1, -1, 1, -1};
	public int[] ChannelChangeOrder = new int[]{2, 0, 1, 2, 0, 1};

	public float speed = 1f;
	public float singeChannelChangeDuration = 2f;

	public Color startColor;
	public Color curColor;
	float minChannelValue;
	float maxChannelValue;
	float elapsedTime;
	int currentChannel;
	MeshRenderer myRenderer;

	// Use this for initialization
	void Start () {
		// The minimum is taken from startColor's Inspector value, because startColor is only
		// replaced from the material further down.
		float temp1 = Mathf.Min(startColor.r, startColor.g);
		float temp2 = Mathf.Min(startColor.b, startColor.g);
		minChannelValue = Mathf.Min (temp1, temp2);
		maxChannelValue = 1;

		elapsedTime = 0;

		myRenderer = this.gameObject.GetComponent<MeshRenderer>();
		startColor = myRenderer.material.GetColor("_Color1");
		curColor = startColor;
	}
	
	// Update is called once per frame
	void Update () {
		elapsedTime += Time.deltaTime;

		if(ChannelChangeOrder[currentChannel] ==  0)
		{
			// The rate is the channel's span divided by one step's duration; with min 0.2, max 1,
			// duration 2 and speed 1, the channel moves 0.4 per second, or 0.8 in one step.
			curColor.r += ((maxChannelValue-minChannelValue)/(singeChannelChangeDuration))*Time.deltaTime*speed * ChannelChangeSignOrder[currentChannel];
		} 
		else if(ChannelChangeOrder[currentChannel] ==  1){
			curColor.g += ((maxChannelValue-minChannelValue)/(singeChannelChangeDuration))*Time.deltaTime*speed * ChannelChangeSignOrder[currentChannel];
		}
		else if(ChannelChangeOrder[currentChannel] ==  2){
			curColor.b += ((maxChannelValue-minChannelValue)/(singeChannelChangeDuration))*Time.deltaTime*speed * ChannelChangeSignOrder[currentChannel];
		}
		myRenderer.material.SetColor("_Color1", curColor);

		// The index wraps at ChannelChangeSignOrder's length, so ChannelChangeOrder needs at least
		// that many entries; an entry other than 0, 1 or 2 leaves the colour unchanged for that
		// step.
		if(elapsedTime > singeChannelChangeDuration)
		{
			currentChannel++;
			elapsedTime = 0;
			if(currentChannel >= ChannelChangeSignOrder.Length)
			{
				currentChannel = 0;
			}
		}
	}
}
