using UnityEngine;

/// <summary>
/// Language selection screen displayed on game start if the language hasn't been chosen already.
/// If the language has already been selected, we should be able to see the choice by adding Debug.Log(Localization.instance.currentLanguage);
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;
	/// <summary>
	/// Start does the first refresh; this keeps OnEnable from repeating it before then.
	/// </summary>
	bool mStarted = false;

	void Awake () { mList = GetComponent<UIPopupList>(); }

	void Start ()
	{
		mStarted = true;
		Refresh();

		// Added once in Start, so re-enabling does not stack handlers.
		EventDelegate.Add(mList.onChange, delegate()
		{
			Localization.language = UIPopupList.current.value;
		});
	}

	void OnEnable () { if (mStarted) Refresh(); }

	public void Refresh ()
	{
		if (mList != null && Localization.knownLanguages != null)
		{
			mList.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);

			mList.value = Localization.language;
		}
	}

	/// <summary>
	/// Rebuilds the list whenever the language changes.
	/// </summary>
	void OnLocalize () { Refresh(); }
}
