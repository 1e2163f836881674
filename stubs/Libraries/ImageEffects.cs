// Stand-in for Unity's standard assets (UnityStandardAssets.ImageEffects): the fog camera effect
// keeps its height; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class GlobalFog : MonoBehaviour
    {
        public float height = 1.0f;
    }
}
