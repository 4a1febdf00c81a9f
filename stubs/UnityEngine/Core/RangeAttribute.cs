// Stand-in for UnityEngine.RangeAttribute: an editor attribute, kept as a mark only.
using System;

namespace UnityEngine
{
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
