// Stand-in for UnityEngine.HideInInspector: an editor attribute, kept as a mark only.
using System;

namespace UnityEngine
{
    public sealed class HideInInspector : Attribute
    {
    }
}
