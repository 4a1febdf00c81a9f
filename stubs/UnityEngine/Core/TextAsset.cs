// Stand-in for UnityEngine.TextAsset: the bytes of a data file under Resources/ and their UTF-8 text.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this(new byte[0]) { }

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }

        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public byte[] bytes { get { return m_Bytes; } }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override string ToString() { return text; }
    }
}
