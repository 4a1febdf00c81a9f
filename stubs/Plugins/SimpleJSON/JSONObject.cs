// Stands in for SimpleJSON's JSONObject: named nodes; a missing key reads as a JSON null node,
// which converts to 0 / false / null and is not a JSONArray or JSONObject.
using System.Collections.Generic;

namespace SimpleJSON
{
    public class JSONObject : JSONNode
    {
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode n;
                if (aKey != null && m_Dict.TryGetValue(aKey, out n))
                    return n;
                return new JSONNull();
            }
        }

        public override int Count { get { return m_Dict.Count; } }

        internal void Set(string aKey, JSONNode aItem)
        {
            m_Dict[aKey] = aItem;
        }
    }
}
