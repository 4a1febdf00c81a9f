// Stands in for FxPro's BloomHelper: keeps its parameters and renders the bloom texture. No
// shader runs here, so the bloom of src is src itself, copied into dest.
using UnityEngine;

namespace FxProNS
{
    public class BloomHelper
    {
        private BloomHelperParams p;

        private bool initialized;

        public void SetParams(BloomHelperParams _p)
        {
            p = _p;
        }

        public void Init()
        {
            initialized = true;
        }

        public void RenderBloomTexture(RenderTexture source, RenderTexture dest)
        {
            if (!initialized)
                Init();
            Graphics.Blit(source, dest);
        }

        public void Dispose()
        {
            initialized = false;
        }
    }
}
