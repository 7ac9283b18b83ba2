// Stand-in for Unity's UnityEngine.ParticleSystem: Play starts nothing; no particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }
}
