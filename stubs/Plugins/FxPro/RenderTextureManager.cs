// Stands in for FxPro's RenderTextureManager: hands out temporary render textures, remembers
// them, and releases them all at once.
using System.Collections.Generic;
using UnityEngine;

namespace FxProNS
{
    public class RenderTextureManager
    {
        private static RenderTextureManager instance;

        public static RenderTextureManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new RenderTextureManager();
                return instance;
            }
        }

        private List<RenderTexture> requestedRenderTextures = new List<RenderTexture>();

        public RenderTexture RequestRenderTexture(int w, int h, int depth, RenderTextureFormat format)
        {
            RenderTexture tex = RenderTexture.GetTemporary(w, h, depth, format);
            requestedRenderTextures.Add(tex);
            return tex;
        }

        // Releases what a held before (only if this manager handed it out) and makes a hold b.
        public RenderTexture SafeAssign(ref RenderTexture a, RenderTexture b)
        {
            if (a == b)
                return a;
            ReleaseRenderTexture(a);
            a = b;
            return a;
        }

        private void ReleaseRenderTexture(RenderTexture tex)
        {
            if (tex == null || !requestedRenderTextures.Remove(tex))
                return;
            RenderTexture.ReleaseTemporary(tex);
        }

        public void ReleaseAllRenderTextures()
        {
            foreach (RenderTexture tex in requestedRenderTextures)
                RenderTexture.ReleaseTemporary(tex);
            requestedRenderTextures.Clear();
        }

        public void Dispose()
        {
            ReleaseAllRenderTextures();
        }
    }
}
