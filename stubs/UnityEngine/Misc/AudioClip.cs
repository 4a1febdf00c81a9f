// Stand-in for UnityEngine.AudioClip: a sound asset; its samples are art and are not held.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip() { }
    }
}
