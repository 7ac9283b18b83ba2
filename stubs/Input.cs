// Stand-in for Unity's UnityEngine.Input and KeyCode: the host presses keys (Input.PressKey); a
// press counts for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return _pressed.Contains(key);
        }

        // Host only: the key is down until the end of the next frame.
        public static void PressKey(KeyCode key)
        {
            _pressed.Add(key);
        }

        internal static void EndFrame()
        {
            _pressed.Clear();
        }
    }
}
