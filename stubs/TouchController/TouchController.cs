// Stand-in for the on-screen touch stick: GetAxis returns what the host set, as a finger on the stick would.
using System.Collections.Generic;
using UnityEngine;

public class TouchController : MonoBehaviour
{
    Dictionary<string, float> axes = new Dictionary<string, float>();

    public float GetAxis(string name)
    {
        float v;
        return axes.TryGetValue(name, out v) ? v : 0f;
    }

    // Host side: "Horizontal" or "Vertical", -1..1.
    public void SetAxis(string name, float value)
    {
        axes[name] = value;
    }
}
