/*
 * Inspector settings for one kind of spawned view: its prefab, minimum spacing, spawn delay range
 * and position offset ranges.
 */
using UnityEngine;

public class ViewGeneratorConfig : MonoBehaviour
{
    [SerializeField]
    public GameObject prefab;
    [SerializeField]
    public float minViewDistance;
    [SerializeField]
    public RangeFloatSerializable generateTimeInterval;
    [SerializeField]
    public Vector3 positionAdditionStart;
    [SerializeField]
    public Vector3 positionAdditionEnd;
}
