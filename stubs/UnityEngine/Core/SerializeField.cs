// Stand-in for UnityEngine.SerializeField: an editor attribute, kept as a mark only.
using System;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute
    {
    }
}
