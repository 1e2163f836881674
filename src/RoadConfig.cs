/*
 * Holds one material, named for the road, as an inspector field.
 */
using UnityEngine;

public class RoadConfig : MonoBehaviour
{
    public Material roadMaterial;
}
