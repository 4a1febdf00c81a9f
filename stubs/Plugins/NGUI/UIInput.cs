// Stand-in for NGUI's UIInput: an editable text. Setting value runs onChange; Submit runs onSubmit
// (what the Enter key does), with UIInput.current set to this input.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField] protected string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			Run(onChange);
		}
	}

	public void Submit() { Run(onSubmit); }

	void Run(List<EventDelegate> list)
	{
		UIInput before = current;
		current = this;
		EventDelegate.Execute(list);
		current = before;
	}
}
