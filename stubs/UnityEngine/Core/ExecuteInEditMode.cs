// Stand-in for UnityEngine.ExecuteInEditMode: an editor attribute, kept as a mark only.
using System;

namespace UnityEngine
{
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
