/*
 * Fits the guide's mask clip and hint label around a target in three delayed steps. UpdateBgClip
 * caches the target's UIWidget and turns the mask on. DoUpdateBgClip runs 0.01 seconds later,
 * sizes the mask collider to its texture and starts the clip tween. PendingShowHintLabel runs once
 * the tween's duration has passed, filling the label from the frame's hintText and moving it.
 */
using UnityEngine;

public class AccwizFrameWrapper : MonoBehaviour
{
	public GameObject BgMask;
	public GameObject ClickHint;
	public UILabel hintLabel;
	private Vector3 hintLabelPos;
	private UIWidget spriteCompont;

	private void UpdateBgClip(Transform targetButton)
	{
		this.spriteCompont = targetButton.GetComponent<UIWidget>();
		if (this.spriteCompont != null) 
		{
			BgMask.SetActive(true);
		}
		else
		{
			BoxCollider tmpSprite = targetButton.GetComponent<Collider>() as BoxCollider;
			if (tmpSprite != null) 
			{
				BgMask.SetActive (true);
			}
		}

		this.Invoke ("DoUpdateBgClip", 0.01f);
	}

	private void DoUpdateBgClip()
	{
		BgMask.GetComponent<BoxCollider>().size = new Vector3(BgMask.GetComponent<UITexture>().width, BgMask.GetComponent<UITexture>().height); 

		SwitchScreenClip ssclip = BgMask.GetComponent<SwitchScreenClip>();
		Vector3 pos = NGUITools.GetLocalPositionRelavtiveToPanel(spriteCompont);
		Vector2 size = new Vector2(spriteCompont.width, spriteCompont.height);
		ssclip.StartTween(pos, size);

		hintLabelPos = pos;
		// caculate the label pos
		if (pos.x < 0)
		{
			// A target on the left half (x < 0) gets the label on its right, otherwise on its
			// left: with label width 200, widget width 100 and padding 10, x moves by 100 + 50 +
			// 10 = 160.
			hintLabelPos.x += hintLabel.width*0.5f + spriteCompont.width*0.5f + ssclip.padding;
		}
		else
		{
			hintLabelPos.x -= hintLabel.width*0.5f + spriteCompont.width*0.5f + ssclip.padding;
		}

		this.Invoke("PendingShowHintLabel", ssclip.duration);
	}

	private void PendingShowHintLabel()
	{
		this.hintLabel.text = AccwizFrame.Instance.hintText;
		hintLabel.transform.localPosition = hintLabelPos;
	}


}
