// Stand-in for UnityEngine.Texture: an image's size and sampling settings; draws nothing.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public TextureWrapMode wrapMode;
        public FilterMode filterMode = FilterMode.Bilinear;

        protected Texture() { }

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }
}
