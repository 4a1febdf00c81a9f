// Stand-in for UnityEngine.AddComponentMenu: an editor attribute, kept as a mark only.
using System;

namespace UnityEngine
{
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
        public AddComponentMenu(string menuName, int order) { }
    }
}
