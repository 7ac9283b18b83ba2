// Stand-in for Unity Standard Assets' CrossPlatformInputManager: virtual axes and buttons that the
// host sets; a button press or release counts for one frame.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        private static readonly HashSet<string> _down = new HashSet<string>();
        private static readonly HashSet<string> _up = new HashSet<string>();

        public static float GetAxis(string name)
        {
            return _axes.TryGetValue(name, out var value) ? value : 0f;
        }

        // A virtual axis has no smoothing, so the raw value is the same.
        public static float GetAxisRaw(string name)
        {
            return GetAxis(name);
        }

        public static bool GetButtonDown(string name)
        {
            return _down.Contains(name);
        }

        public static bool GetButtonUp(string name)
        {
            return _up.Contains(name);
        }

        // Host only: an axis keeps its value until set again.
        public static void SetAxis(string name, float value)
        {
            _axes[name] = value;
        }

        public static void SetButtonDown(string name)
        {
            _down.Add(name);
        }

        public static void SetButtonUp(string name)
        {
            _up.Add(name);
        }

        internal static void EndFrame()
        {
            _down.Clear();
            _up.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            _axes.Clear();
        }
    }
}
