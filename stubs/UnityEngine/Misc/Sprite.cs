// Stand-in for UnityEngine.Sprite: a sprite asset; its image is art and is not held.
namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Sprite() { }
    }
}
