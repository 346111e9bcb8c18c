/*
 * Curves used to build enemy paths. CRSpline is a Catmull-Rom spline through all of its points and
 * CubicBez a cubic Bezier curve; both are sampled with Interp(t), t from 0 to 1 along the whole
 * curve.
 */
using UnityEngine;

namespace Splines
{
    public class CRSpline
    {
        public Vector3[] pts;

        public CRSpline(params Vector3[] pts)
        {
            // The first and last points are doubled, so the curve starts and ends on them.
            this.pts = new Vector3[pts.Length + 2];
            System.Array.Copy(pts, 0, this.pts, 1, pts.Length);
            if (pts.Length > 0)
            {
                this.pts[0] = pts[0];
                this.pts[this.pts.Length - 1] = pts[pts.Length - 1];
            }
        }

        public Vector3 Interp(float t)
        {
            if (pts.Length <= 2) return Vector3.zero;
            if (pts.Length == 3) return pts[1];

            t = Mathf.Clamp01(t);
            int numSections = pts.Length - 3;
            int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
            float u = t * numSections - currPt;

            Vector3 a = pts[currPt];
            Vector3 b = pts[currPt + 1];
            Vector3 c = pts[currPt + 2];
            Vector3 d = pts[currPt + 3];

            return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
                + (2f * a - 5f * b + 4f * c - d) * (u * u)
                + (-a + c) * u
                + 2f * b);
        }
    }

    public class CubicBez
    {
        public Vector3 start, end, ctrl1, ctrl2;

        public CubicBez(Vector3 start, Vector3 end, Vector3 ctrl1, Vector3 ctrl2)
        {
            this.start = start;
            this.end = end;
            this.ctrl1 = ctrl1;
            this.ctrl2 = ctrl2;
        }

        public Vector3 Interp(float t)
        {
            t = Mathf.Clamp01(t);
            float s = 1f - t;
            return (s * s * s) * start + (3f * s * s * t) * ctrl1 + (3f * s * t * t) * ctrl2 + (t * t * t) * end;
        }
    }
}
