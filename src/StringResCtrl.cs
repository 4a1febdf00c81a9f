using System.Collections.Generic;
using System.Text;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Texts shown by the code, looked up by key in the current language. The table is
/// Resources/Json/stringConf: an array of rows { "key", "en", "zh" }. A key or language the table
/// lacks gives the key itself, so keys that are already display text show as they are.
/// </summary>
public class StringResCtrl
{
    /// <summary>
    /// A StringLanguage value; starts as Chinese, the game's own language.
    /// </summary>
    public int currentLanguage = StringLanguage.lang_CnZh;

    Dictionary<string, string> englishTexts = new Dictionary<string, string>();
    Dictionary<string, string> chineseTexts = new Dictionary<string, string>();

    public void InitStringConf()
    {
        englishTexts.Clear();
        chineseTexts.Clear();
        TextAsset asset = (TextAsset)Resources.Load("Json/stringConf");
        JSONArray arr = JSON.Parse(asset.text) as JSONArray;
        foreach (KeyValuePair<string, JSONNode> p in arr)
        {
            JSONObject jo = p.Value as JSONObject;
            string key = jo["key"];
            string en = jo["en"];
            string zh = jo["zh"];
            if (!string.IsNullOrEmpty(en))
            {
                englishTexts[key] = en;
            }
            if (!string.IsNullOrEmpty(zh))
            {
                chineseTexts[key] = zh;
            }
        }
    }

    public string GetMutiText(string key)
    {
        Dictionary<string, string> texts = currentLanguage == StringLanguage.lang_English ? englishTexts : chineseTexts;
        string text;
        if (texts.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    /// <summary>
    /// Every text of every language, one after another.
    /// </summary>
    public string GetAllText()
    {
        StringBuilder sb = new StringBuilder();
        foreach (string text in englishTexts.Values)
        {
            sb.Append(text);
        }
        foreach (string text in chineseTexts.Values)
        {
            sb.Append(text);
        }
        return sb.ToString();
    }
}
