/*
 * Runs the clip's tween forward when the frame's static bDarkScreen is set and in reverse
 * otherwise, and does nothing when no clip is assigned.
 */
using UnityEngine;

public class CircleScreenClipWrapper : MonoBehaviour
{
	private void StartAnim()
	{
		if (this.clip != null)
		{
			if (CircleScreenClipFrame.bDarkScreen)
			{
				this.clip.StartTween(true);
			}
			else
			{
				this.clip.StartTweenInverse(true);
			}
		}
	}

	public CircleScreenClip clip;
}
