// Stand-in for UnityEngine.Texture2D: a width x height image whose pixels are kept in memory.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        public TextureFormat format;

        // A blank 0x0 texture (a placeholder for one that is art).
        internal Texture2D() : this(0, 0, TextureFormat.Alpha8, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            format = textureFormat;
            m_Pixels = new Color[width * height];
        }

        // Out-of-range coordinates wrap or clamp as the wrap mode says.
        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Clamp)
            {
                x = Mathf.Clamp(x, 0, m_Width - 1);
                y = Mathf.Clamp(y, 0, m_Height - 1);
            }
            else
            {
                x = ((x % m_Width) + m_Width) % m_Width;
                y = ((y % m_Height) + m_Height) % m_Height;
            }
            return y * m_Width + x;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (m_Pixels.Length == 0) return;
            m_Pixels[Index(x, y)] = color;
        }

        // Uploads to the graphics card in Unity; there is none here.
        public void Apply() { }
    }
}
