// Stands in for FxPro's BloomHelperParams: the settings handed to the bloom helper.
using System;

namespace FxProNS
{
    [Serializable]
    public class BloomHelperParams
    {
        public EffectsQuality Quality;
    }
}
