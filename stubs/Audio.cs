// Stand-in for Unity's UnityEngine.AudioSource and AudioClip: records what is played; no sound.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        // Set by Play; with no playback it stays set.
        public bool isPlaying { get; private set; }

        // Stand-in only: the clip last passed to PlayOneShot.
        public AudioClip LastOneShot { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
            LastOneShot = clip;
        }
    }
}
