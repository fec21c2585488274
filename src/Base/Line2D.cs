using UnityEngine;

namespace Base
{
    /// <summary>
    /// A 2D segment from EndPointA to EndPointB, also read as the infinite line through them.
    /// </summary>
    public class Line2D
    {
        const float EPSILON = 1e-6f;

        public Vector2 EndPointA { get; private set; }
        public Vector2 EndPointB { get; private set; }

        public Line2D(Vector2 a, Vector2 b)
        {
            EndPointA = a;
            EndPointB = b;
        }

        public float Length()
        {
            float dx = EndPointB.x - EndPointA.x, dy = EndPointB.y - EndPointA.y;
            return Mathf.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Side of the line, looking from A to B.
        /// </summary>
        public POINT_CLASSIFICATION ClassifyPoint(Vector2 p)
        {
            float c = Cross(EndPointB.x - EndPointA.x, EndPointB.y - EndPointA.y, p.x - EndPointA.x, p.y - EndPointA.y);
            if (c > EPSILON)
                return POINT_CLASSIFICATION.LEFT_SIDE;
            if (c < -EPSILON)
                return POINT_CLASSIFICATION.RIGHT_SIDE;
            return POINT_CLASSIFICATION.ON_LINE;
        }

        /// <summary>
        /// Where the two lines cross (intersectPoint is set unless they are parallel), and whether
        /// that point lies on both segments, on only one of them, or on neither.
        /// </summary>
        public LINE_CLASSIFICATION Intersection(Line2D other, ref Vector2 intersectPoint)
        {
            float ax = EndPointB.x - EndPointA.x, ay = EndPointB.y - EndPointA.y;
            float bx = other.EndPointB.x - other.EndPointA.x, by = other.EndPointB.y - other.EndPointA.y;
            float cx = other.EndPointA.x - EndPointA.x, cy = other.EndPointA.y - EndPointA.y;
            float denom = Cross(ax, ay, bx, by);
            if (Mathf.Abs(denom) < EPSILON)
                return Mathf.Abs(Cross(cx, cy, ax, ay)) < EPSILON ? LINE_CLASSIFICATION.COLLINEAR : LINE_CLASSIFICATION.PARALELL;

            // t runs along this segment, u along the other, both 0..1 inside their segments.
            float t = Cross(cx, cy, bx, by) / denom;
            float u = Cross(cx, cy, ax, ay) / denom;
            intersectPoint = new Vector2(EndPointA.x + ax * t, EndPointA.y + ay * t);

            bool onA = t >= 0 && t <= 1, onB = u >= 0 && u <= 1;
            if (onA && onB)
                return LINE_CLASSIFICATION.SEGMENTS_INTERSECT;
            if (onB)
                return LINE_CLASSIFICATION.A_BISECTS_B;
            if (onA)
                return LINE_CLASSIFICATION.B_BISECTS_A;
            return LINE_CLASSIFICATION.LINES_INTERSECT;
        }

        static float Cross(float x1, float y1, float x2, float y2)
        {
            return x1 * y2 - y1 * x2;
        }
    }
}
