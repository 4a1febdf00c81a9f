/*
 * Animates a dialog in and out: enabling it plays a scale-down with a fade-in, and Hide either
 * deactivates it at once or first plays a scale and fade-out whose end deactivates it.
 */
using UnityEngine;

public class EffectForDialogInFrame : MonoBehaviour 
{
	public void Show()
	{
		this.gameObject.SetActive(true);
	}

	public void Hide(bool bAtOnce = true)
	{
		if (bAtOnce)
		{
			OnHide();
		}
		else
		{
			UIUtil.DoTweenScale(this.gameObject, 1.2f, 0.5f, 0.2f, 0.1f, 1f, OnHide);
			UIUtil.DoTweenAlpha(this.gameObject, 1, 0, 0.2f, 0.1f, 1f);
		}
	}

	private void OnEnable()
	{
		UIUtil.DoTweenScale(this.gameObject, 1.5f, 1f, 0.2f, 0.1f, 1f, OnShow);
		UIUtil.DoTweenAlpha(this.gameObject, 0, 1, 0.2f, 0.1f, 1f);
	}

	private void OnShow()
	{

	}

	private void OnHide()
	{
		this.gameObject.SetActive(false);
	}
}
