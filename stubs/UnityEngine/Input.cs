// Stand-in for Unity's Input. Press, Release, PressKey and SetAxis are stand-in-only calls through
// which the host and the tests give the input a player would.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space,
        C,
        I,
        L,
        O,
        P,
        Q,
        Delete
    }

    public static class Input
    {
        private static HashSet<string> held = new HashSet<string>();
        private static HashSet<string> down = new HashSet<string>();
        private static HashSet<string> up = new HashSet<string>();
        private static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static float GetAxisRaw(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static void Press(string buttonName)
        {
            if (held.Add(buttonName))
            {
                down.Add(buttonName);
            }
        }

        public static void Release(string buttonName)
        {
            if (held.Remove(buttonName))
            {
                up.Add(buttonName);
            }
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            keysDown.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            axes.Clear();
        }
    }
}
