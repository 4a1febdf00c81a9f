// Stand-in for UnityEngine.LayerMask: layer names to numbers. Unity's built-in
// layers keep their numbers; a project layer (defined in the editor, not here)
// gets a free user layer from 31 downward the first time its name is asked,
// away from the low user layers (8..11) the game sets by number.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
        };
        static int s_NextUserLayer = 31;

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int layer;
            if (s_Layers.TryGetValue(layerName, out layer)) return layer;
            if (s_NextUserLayer < 8) return -1;
            layer = s_NextUserLayer--;
            s_Layers[layerName] = layer;
            return layer;
        }
    }
}
