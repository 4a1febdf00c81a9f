using UnityEngine;


public class CompleteToastView : MonoBehaviour 
{
	public UILabel MessageLabel;

	public float duration = 3f;

	public TweenAlpha hideTA;

	private float timeShown;

	private bool bHiding;

	private void Awake()
	{
		// A blank placeholder prefab holds the hide tween running and unbound; the prefab's was off
		// until Update starts it, and called OnHideTAFinish at its end.
		if (hideTA.onFinished.Count == 0)
		{
			hideTA.enabled = false;
			hideTA.AddOnFinished(OnHideTAFinish);
		}
	}

	private void OnDisable()
	{

	}
	
	private void OnEnable()
	{

	}

	public void ShowMessage(string message)
	{
		MessageLabel.text = message;
	}

	/// <summary>
	/// Counts time shown. Past duration, the hide tween starts once, and OnHideTAFinish then
	/// destroys the toast.
	/// </summary>
	private void Update()
	{
		if (bHiding) 
		{
			return;
		}

		timeShown += Time.deltaTime;
		if (timeShown > duration)
		{
			hideTA.enabled = true;
			hideTA.PlayForward();
			bHiding = true;
		}
	}

	public void OnHideTAFinish()
	{
		Destroy(this.gameObject);
	}
}
