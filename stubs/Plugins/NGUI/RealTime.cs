// Stand-in for NGUI's RealTime: time that ignores Time.timeScale (the frame loop's unscaled clock).
using UnityEngine;

public static class RealTime
{
	public static float time { get { return Time.unscaledTime; } }
}
