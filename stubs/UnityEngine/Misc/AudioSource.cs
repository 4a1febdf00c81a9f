// Stand-in for UnityEngine.AudioSource: keeps its clip, loop flag and volume; plays no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public void Play() { }
        public void Stop() { }
    }
}
