// Stands in for SimpleJSON's JSONNumber: a JSON number, kept as its literal text so that
// AsLong reads integers exactly.
namespace SimpleJSON
{
    public class JSONNumber : JSONNode
    {
        private string m_Literal;

        public JSONNumber(string aLiteral)
        {
            m_Literal = aLiteral;
        }

        public override string Value { get { return m_Literal; } }

        public override bool AsBool { get { return AsDouble != 0.0; } }
    }
}
