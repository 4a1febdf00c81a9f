// Stand-in for UnityEngine.Graphics: copies between render targets; nothing is drawn here.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void BlitMultiTap(Texture source, RenderTexture dest, Material mat, params Vector2[] offsets) { }
    }
}
