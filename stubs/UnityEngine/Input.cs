// Stand-in for Unity's Input: no devices; the host presses buttons and keys and sets axes through the
// setters below. A press set between frames counts from the next frame; a Down lasts that frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        K
    }

    public static class Input
    {
        // name or key -> the frame in which it went down
        private static readonly Dictionary<string, int> buttons = new Dictionary<string, int>();
        private static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetButton(string buttonName)
        {
            int f;
            return buttons.TryGetValue(buttonName, out f) && f <= Time.frameCount;
        }

        public static bool GetButtonDown(string buttonName)
        {
            int f;
            return buttons.TryGetValue(buttonName, out f) && f == Time.frameCount;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int f;
            return keys.TryGetValue(key, out f) && f == Time.frameCount;
        }

        public static float GetAxis(string axisName)
        {
            float v;
            axes.TryGetValue(axisName, out v);
            return v;
        }

        // Host side: hold (true) or release (false) a button.
        public static void SetButton(string buttonName, bool down)
        {
            if (!down)
            {
                buttons.Remove(buttonName);
            }
            else if (!buttons.ContainsKey(buttonName))
            {
                buttons[buttonName] = Time.frameCount + 1;
            }
        }

        // Host side: press and release a key (down in the next frame).
        public static void PressKey(KeyCode key)
        {
            keys[key] = Time.frameCount + 1;
        }

        // Host side: the axis keeps its value until set again.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void ResetStatics()
        {
            buttons.Clear();
            keys.Clear();
            axes.Clear();
        }
    }
}
