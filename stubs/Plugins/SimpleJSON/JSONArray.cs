// Stands in for SimpleJSON's JSONArray: an ordered list of nodes; enumerating it yields
// KeyValuePair<string, JSONNode> with an empty key, as SimpleJSON does.
using System.Collections.Generic;

namespace SimpleJSON
{
    public class JSONArray : JSONNode
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        // Out of range reads as a JSON null, like SimpleJSON's missing entries.
        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return new JSONNull();
                return m_List[aIndex];
            }
        }

        public override int Count { get { return m_List.Count; } }

        public void Add(JSONNode aItem)
        {
            m_List.Add(aItem);
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            foreach (JSONNode n in m_List)
                yield return new KeyValuePair<string, JSONNode>(string.Empty, n);
        }
    }
}
