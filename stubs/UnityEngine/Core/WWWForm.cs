// Stand-in for UnityEngine.WWWForm: the fields of a form to post (UnityWebRequest sends them to this machine only).
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }
}
