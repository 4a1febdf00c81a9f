// Stands in for SimpleJSON's JSONNull and its lazy node for a missing key: compares equal to
// null and converts to 0, false and a null string.
namespace SimpleJSON
{
    public class JSONNull : JSONNode
    {
        public override bool AsBool { get { return false; } }
    }
}
