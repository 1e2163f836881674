/*
 * Builds a loop road on a Curvy spline. Control points are added around a circle that lies to the
 * +x side of the start point, with a random x offset and a height that drifts at random.
 * Generation continues from the spline's current point count, so only the points missing up to
 * initLength are added. The last points ease the height back toward the start and then sit on the
 * start point, which closes the loop. The road mesh renderer starts hidden and is shown or hidden
 * on request.
 */
using FluffyUnderware.Curvy;
using UnityEngine;

public class CurvyPointGenerator : MonoBehaviour
{
    [SerializeField]
    private Transform startPoint;
    [SerializeField]
    private Transform lastPoint;

    [SerializeField]
    private int initLength = 20;

    public float circlePathRadius = 100f;

    [SerializeField]
    private Vector3 curvySegmentRangeStart;
    
    [SerializeField]
    private Vector3 curvySegmentRangeEnd;

    [SerializeField]
    private Renderer roadMeshRenderer;
    
    private float generatePointTimer;
    
    /// <summary>
    /// Read from the spline, so every Add moves it up by one.
    /// </summary>
    private int CurvyPointCount { get { return CurvySpline.ControlPointCount; } }

    public CurvySpline CurvySpline { get; private set; }
    
    void Awake()
    {
        CurvySpline = this.GetComponent<CurvySpline>();
    }
    
    void Start()
    {
        HideRoad();
    }

    public void SetRoadMaterial(Material mat)
    {
        roadMeshRenderer.material = mat;
    }

    public void GenerateCircleRoad()
    {
        GenerateCircleRoadPath(startPoint.localPosition, initLength, circlePathRadius);
    }

    public void ShowRoad()
    {
        roadMeshRenderer.enabled = true;
    }

    public void HideRoad()
    {
        roadMeshRenderer.enabled = false;
    }

    void GenerateCircleRoadPath(Vector3 firstPoint, int points, float radius)
    {
        // Points are spread evenly, e.g. 20 points gives -18 degrees each: the start point stands
        // at 180 degrees and point n n steps on from it.
        var singleAngle = -360f / points;
        // The center lies radius units along +x, so at 180 degrees (cos -1, sin 0) the circle
        // passes exactly through the first point.
        Vector3 center = new Vector3(firstPoint.x + radius, 0, firstPoint.z);
        // Starts at the angle of the last existing point. With one existing point the angle is
        // 180, and the first new point lands at 162.
        var angle = 180f + singleAngle * (CurvyPointCount - 1);

        for (int id = CurvyPointCount; id < points; id++)
        {
            angle += singleAngle;
            float angleInRad = Mathf.Deg2Rad * angle;

            float x = radius * Mathf.Cos(angleInRad);
            float z = radius * Mathf.Sin(angleInRad);
            var pos = new Vector3(x, 0, z) + center;

            GenerateNewPoint(pos);
        }
    }
    
    void GenerateNewPoint(Vector3 basePoint)
    {
        basePoint.x += this.RandomRange(curvySegmentRangeStart.x, curvySegmentRangeEnd.x);

        // With initLength 20: counts 0 to 7 keep the last height, 8 to 14 change it at random, 15
        // to 17 move it an eighth of the way toward the start height, and 18 and 19 copy the start
        // point, with 18 moved 100 back along z.
        if (CurvyPointCount < 8)
        {
            basePoint.y = lastPoint.localPosition.y;
        }
        else if(CurvyPointCount > (initLength - 6))
        {
            if (CurvyPointCount >= (initLength - 2))
            {
                // Replaces the whole circle position, including the random x offset.
                basePoint = startPoint.localPosition;

                if (CurvyPointCount == (initLength - 2))
                {
                    basePoint.z -= 100f;
                }
            }
            else
            {
                basePoint.y = Mathf.Lerp(lastPoint.localPosition.y, startPoint.localPosition.y, 0.125f);
            }
        }
        else
        {
            basePoint.y = lastPoint.localPosition.y + this.RandomRange(curvySegmentRangeStart.y, curvySegmentRangeEnd.y);   
        }

        // The new point becomes lastPoint before it is placed, so the next point's height builds
        // on this one.
        var newPoint = CurvySpline.Add();
        lastPoint = newPoint.transform;
        lastPoint.transform.localPosition = basePoint;
    }
}
