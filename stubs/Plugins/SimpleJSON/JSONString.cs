// Stands in for SimpleJSON's JSONString: a JSON string value.
namespace SimpleJSON
{
    public class JSONString : JSONNode
    {
        private string m_Data;

        public JSONString(string aData)
        {
            m_Data = aData;
        }

        public override string Value { get { return m_Data; } }
    }
}
