using UnityEngine;

/// <summary>
/// Every checkInterval seconds, deactivates its object when it is farther than recycleDistance
/// from theObject, so a pool can reuse it.
/// </summary>
public class RecycleDistanceItem : MonoBehaviour
{
    public enum DistanceCompare
    {
        Greater
    }

    public enum RecycleType
    {
        Deactive
    }

    public float checkInterval = 1f;
    public float recycleDistance;
    public DistanceCompare distanceCompare;
    public RecycleType recycleType;
    public Transform theObject;

    private float checkTimer;

    void Update()
    {
        checkTimer += Time.deltaTime;

        if (checkTimer < checkInterval || theObject == null)
        {
            return;
        }
        checkTimer = 0;

        if (Vector3.Distance(transform.position, theObject.position) > recycleDistance)
        {
            gameObject.SetActive(false);
        }
    }
}
