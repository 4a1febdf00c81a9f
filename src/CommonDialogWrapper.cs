/*
 * Drives a message dialog with one or two buttons. Awake blocks input behind it, hides both labels
 * and scales the dialog in, showing the labels when the tween ends. Initialized picks the button
 * group and stores the callbacks. Each button handler closes the dialog before calling its
 * callback, and skips the call when none was given.
 */
using UnityEngine;

public class CommonDialogWrapper : MonoBehaviour
{
	public GameObject oneBtnGrp;

	public GameObject twoBtnGrp;

	public UILabel lb_Caption;

	public UILabel lb_Message;

	public CommonDlg.ProcessConfirm proccessConfirm;

	public CommonDlg.ProcessCancel proccessCancel;

	private void Awake()
	{
		AddCollider();
		lb_Message.enabled = false;
		lb_Caption.enabled = false;
		UIUtil.DoTweenScale(base.gameObject, 1.5f, 1f, 0.2f, 0.1f, 1f, OnShow);
	}

	private void AddCollider()
	{
		if (base.gameObject.GetComponent<BoxCollider>() == null)
		{
			// A 10000 by 10000 collider covers any screen, so clicks outside the dialog land here
			// instead of on what lies behind it.
			base.gameObject.AddComponent<BoxCollider>().size = new Vector3(10000f, 10000f, 1f);
		}
		else
		{
			base.gameObject.GetComponent<BoxCollider>().size = new Vector3(10000f, 10000f, 1f);
		}
		// Depth 100 draws the panel above lower-depth panels.
		base.gameObject.GetComponent<UIPanel>().depth = 100;
	}

	private void OnShow()
	{
		lb_Message.enabled = true;
		lb_Caption.enabled = true;
	}

	public void OnConfirm()
	{
		UIUtil.CloseCommonDialog();
		if (proccessConfirm != null)
		{
			proccessConfirm();
		}
	}

	public void OnCancel()
	{
		UIUtil.CloseCommonDialog();
		if (proccessCancel != null)
		{
			proccessCancel();
		}
	}

	public void Initialized(string message, string caption, CommonDlg.ProcessConfirm onConfirm)
	{
		oneBtnGrp.SetActive(true);
		twoBtnGrp.SetActive(false);
		// The one-button form leaves proccessCancel unchanged.
		proccessConfirm = onConfirm;
		lb_Caption.text = caption;
		lb_Message.text = message;
	}

	public void Initialized(string message, string caption, CommonDlg.ProcessConfirm onConfirm, CommonDlg.ProcessCancel onCancel)
	{
		oneBtnGrp.SetActive(false);
		twoBtnGrp.SetActive(true);
		proccessConfirm = onConfirm;
		proccessCancel = onCancel;
		lb_Caption.text = caption;
		lb_Message.text = message;
	}
}
