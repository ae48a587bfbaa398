// Stand-in for Standard Assets' CrossPlatformInput (virtual buttons and axes, no touch UI here); written from the callers.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        // Frame in which each button's last press counts as Down.
        static Dictionary<string, int> downFrames = new Dictionary<string, int>();

        public static float GetAxis(string name)
        {
            float v;
            return axes.TryGetValue(name, out v) ? v : 0f;
        }

        public static bool GetButtonDown(string name)
        {
            int f;
            return downFrames.TryGetValue(name, out f) && f == Time.frameCount;
        }

        // A press counts as Down in the frame after it, so a press made in FixedUpdate or by the host between steps is seen by the next frame's Update.
        public static void SetButtonDown(string name)
        {
            downFrames[name] = Time.frameCount + 1;
        }

        // Nothing in src reads a held button (no GetButton/GetButtonUp), and a press already made stays counted.
        public static void SetButtonUp(string name)
        {
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        internal static void ResetStatics()
        {
            axes.Clear();
            downFrames.Clear();
        }
    }

    public class ButtonHandler : MonoBehaviour
    {
        public string Name;

        public void SetDownState()
        {
            CrossPlatformInputManager.SetButtonDown(Name);
        }

        public void SetUpState()
        {
            CrossPlatformInputManager.SetButtonUp(Name);
        }
    }
}
