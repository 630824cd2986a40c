// Stand-in for Unity's engine: audio sources and clips; nothing is heard, a source only knows what it plays.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip(string name) { this.name = name; }
    }

    public sealed class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }
}
