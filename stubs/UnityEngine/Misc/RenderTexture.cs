// Stand-in for UnityEngine.RenderTexture: a render target's size, depth and format, with
// Unity's pool of temporary targets; nothing is rendered into it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> s_FreeTemporaries = new List<RenderTexture>();

        public int depth;
        public RenderTextureFormat format;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default);
        }

        // Hands back a released target of the same description, or a new one.
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            for (int i = 0; i < s_FreeTemporaries.Count; i++)
            {
                RenderTexture rt = s_FreeTemporaries[i];
                if (rt.m_Width == width && rt.m_Height == height && rt.depth == depthBuffer && rt.format == format)
                {
                    s_FreeTemporaries.RemoveAt(i);
                    return rt;
                }
            }
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp == null || s_FreeTemporaries.Contains(temp)) return;
            s_FreeTemporaries.Add(temp);
        }
    }
}
