// Stand-in for UnityEngine.Shader: a named shader (shaders are art: any name is found) and
// the global keywords switched on.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly HashSet<string> s_Keywords = new HashSet<string>();

        internal Shader(string name)
        {
            this.name = name;
        }

        public static Shader Find(string name) { return new Shader(name); }

        public static void EnableKeyword(string keyword) { s_Keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { s_Keywords.Remove(keyword); }
        public static bool IsKeywordEnabled(string keyword) { return s_Keywords.Contains(keyword); }
    }
}
