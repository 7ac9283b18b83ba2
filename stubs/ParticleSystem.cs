// Stand-in for Unity's UnityEngine.ParticleSystem: records Play; no particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // Set by Play; with no simulation it stays set.
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}
