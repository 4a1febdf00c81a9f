// Stand-in for NGUI's UIRoot: the top of the interface; the screen is manualHeight UI units high.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}
