/*
 * Progress display that copies the main camera's forward direction every Update so it faces the
 * view; SetText enables its label when needed, and SetRatio sets the sprite's fill amount.
 */
using UnityEngine;

public class ProgressWrapper : MonoBehaviour
{
	public UILabel text;

	public UISlider productionBar;

	public UISprite productionSprite;

	private Transform camTrans;

	private void Start()
	{
		this.camTrans = Camera.main.gameObject.transform;
	}

	public void SetText(string s)
	{
		if (this.text != null && !this.text.enabled)
		{
			this.text.enabled = true;
		}
		if (this.text != null)
		{
			this.text.text = s;
		}
	}

	public void SetRatio(float ratio)
	{
		this.productionSprite.fillAmount = ratio;
	}

	private void Update()
	{
		base.gameObject.transform.forward = this.camTrans.forward;
	}
}
