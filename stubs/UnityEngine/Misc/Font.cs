// Stand-in for UnityEngine.Font: a dynamic font whose glyph texture grows to hold the characters
// asked for, as Unity's does (starting at 256x256, doubling a side when the glyphs do not fit).
// No glyph is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Font : Object
    {
        readonly HashSet<long> m_Glyphs = new HashSet<long>();
        long m_GlyphArea;
        Material m_Material;

        internal Font() { }

        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material();
                    m_Material.mainTexture = new Texture2D(256, 256, TextureFormat.Alpha8, false);
                }
                return m_Material;
            }
            set { m_Material = value; }
        }

        public void RequestCharactersInTexture(string characters, int size)
        {
            if (characters == null) return;
            foreach (char c in characters)
            {
                if (m_Glyphs.Add(((long)size << 16) | c)) m_GlyphArea += (long)(size + 2) * (size + 2);
            }
            Texture tex = material.mainTexture;
            if (tex == null) return;
            while ((long)tex.width * tex.height < m_GlyphArea)
            {
                if (tex.width <= tex.height) tex.width *= 2;
                else tex.height *= 2;
            }
        }
    }
}
