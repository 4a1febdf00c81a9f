// Stand-in for NGUI's Localization, as far as its language list: the languages are the columns of
// the header line of the "Localization" CSV text in Resources ("KEY,English,..."); the chosen one is kept.
using UnityEngine;

public static class Localization
{
	static string[] mLanguages;
	static string mLanguage;

	public static string[] knownLanguages
	{
		get
		{
			if (mLanguages == null)
			{
				TextAsset asset = Resources.Load("Localization") as TextAsset;
				string text = asset != null ? asset.text : null;
				if (string.IsNullOrEmpty(text)) return null;
				string header = text.Split('\n')[0].Trim();
				string[] cols = header.Split(',');
				mLanguages = new string[cols.Length - 1];
				for (int i = 1; i < cols.Length; i++) mLanguages[i - 1] = cols[i].Trim();
			}
			return mLanguages;
		}
	}

	public static string language
	{
		get
		{
			if (mLanguage == null)
			{
				string[] known = knownLanguages;
				mLanguage = known != null && known.Length > 0 ? known[0] : "English";
			}
			return mLanguage;
		}
		set { mLanguage = value; }
	}
}
