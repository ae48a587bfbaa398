// Stand-in for the minimap's drawing script: nothing is drawn; the scripts only enable and disable it.
using UnityEngine;

public class GUIManager : MonoBehaviour
{
}
