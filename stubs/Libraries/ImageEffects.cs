// Stand-in for Unity's standard assets (UnityStandardAssets.ImageEffects, .CinematicEffects): the
// fog camera effect keeps its height; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class GlobalFog : MonoBehaviour
    {
        public float height = 1.0f;
    }
}

namespace UnityStandardAssets.CinematicEffects
{
    /// <summary>
    /// The scripts only name this namespace.
    /// </summary>
    internal static class CinematicEffects
    {
    }
}
