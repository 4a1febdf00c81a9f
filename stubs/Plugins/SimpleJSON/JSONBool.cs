// Stands in for SimpleJSON's JSONBool: a JSON true/false; as a number it reads 1/0.
namespace SimpleJSON
{
    public class JSONBool : JSONNode
    {
        private bool m_Data;

        public JSONBool(bool aData)
        {
            m_Data = aData;
        }

        public override string Value { get { return m_Data ? "true" : "false"; } }

        public override bool AsBool { get { return m_Data; } }

        public override double AsDouble { get { return m_Data ? 1.0 : 0.0; } }

        public override long AsLong { get { return m_Data ? 1L : 0L; } }
    }
}
