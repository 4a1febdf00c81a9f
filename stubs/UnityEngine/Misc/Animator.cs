// Stand-in for UnityEngine.Animator: keeps the parameters set on it, by name hash.
// The state machine and its clips are art and do not run.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        static uint[] s_CrcTable;

        readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();

        // Unity's parameter hash: the CRC-32 of the name.
        public static int StringToHash(string name)
        {
            if (s_CrcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                s_CrcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
                crc = s_CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return (int)(crc ^ 0xFFFFFFFFu);
        }

        public void SetInteger(int id, int value) { m_Ints[id] = value; }

        public int GetInteger(int id)
        {
            int value;
            return m_Ints.TryGetValue(id, out value) ? value : 0;
        }

        public void SetBool(int id, bool value) { m_Bools[id] = value; }

        public bool GetBool(int id)
        {
            bool value;
            return m_Bools.TryGetValue(id, out value) && value;
        }
    }
}
