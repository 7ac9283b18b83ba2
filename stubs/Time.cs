// Stand-in for Unity's UnityEngine.Time: the host's frame loop (Host.Frame) advances it by a fixed
// step; timeScale 0 stops scaled time.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static float timeScale { get; set; } = 1f;
    }
}
