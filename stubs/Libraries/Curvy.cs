// Stand-in for the Curvy spline package (FluffyUnderware.Curvy): a spline is its control points,
// the child objects that hold a CurvySplineSegment, joined in a closed loop by straight lines; a
// SplineController moves its object along it at Speed units a second, facing the way it goes.
using System.Linq;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public class CurvySplineSegment : MonoBehaviour
    {
    }

    public class CurvySpline : MonoBehaviour
    {
        public int ControlPointCount { get { return ControlPoints.Length; } }

        public Vector3[] ControlPoints
        {
            get { return GetComponentsInChildren<CurvySplineSegment>(true).Select(p => p.transform.position).ToArray(); }
        }

        /// <summary>
        /// Adds a control point at the end of the spline.
        /// </summary>
        public CurvySplineSegment Add()
        {
            var point = new GameObject("CP" + ControlPointCount).AddComponent<CurvySplineSegment>();
            point.transform.SetParent(transform, false);
            return point;
        }
    }
}

namespace FluffyUnderware.Curvy.Controllers
{
    public class SplineController : MonoBehaviour
    {
        public CurvySpline Spline;
        public float Speed;
        private float distance;

        void Update()
        {
            var points = Spline.ControlPoints;
            var segments = points.Select((p, i) => Vector3.Distance(p, points[(i + 1) % points.Length])).ToArray();
            var length = segments.Sum();
            if (length <= 0)
            {
                return;
            }
            distance = (distance + Speed * Time.deltaTime) % length;
            var left = distance;
            for (int i = 0; i < points.Length; i++)
            {
                var from = points[i];
                var to = points[(i + 1) % points.Length];
                if (left <= segments[i] && segments[i] > 0)
                {
                    transform.position = Vector3.LerpUnclamped(from, to, left / segments[i]);
                    transform.eulerAngles = new Vector3(0, (float)(System.Math.Atan2(to.x - from.x, to.z - from.z) * 180 / System.Math.PI), 0);
                    return;
                }
                left -= segments[i];
            }
        }
    }
}
