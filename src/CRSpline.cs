/*
 * Evaluates Catmull-Rom splines through an array of control points. The first and last points only
 * shape the ends of the curve, so it runs from pts[1] to pts[Length-2]. The helpers give a
 * position for a global t in 0..1, a chord-length-weighted position, the tangent with respect to
 * the section's local parameter, and an editor gizmo drawing. All of them need at least four
 * points.
 */
using UnityEngine;

public static class CRSpline {
    /// <summary>
    /// Maps the global t onto one of Length-3 sections and evaluates that section's cubic at the
    /// local fraction u.
    /// </summary>
    public static Vector3 Interp(Vector3[] pts, float t) {
        int numSections = pts.Length - 3;
        // With 6 points there are 3 sections. At t=0.5, floor(1.5)=1 and u=0.5, so pts[1..4] are
        // used. At t=1 the index is capped at 2 and u=1, which lands on pts[4].
        int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
        float u = t * numSections - currPt;
        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];
        return .5f * (
            (-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b
        );
    }

    /// <summary>
    /// Spreads t over the drawn sections in proportion to their chord lengths rather than evenly,
    /// then evaluates the same cubic as Interp.
    /// </summary>
    public static Vector3 InterpConstantSpeed(Vector3[] pts, float t) {
        int numSections = pts.Length - 3;

        //Get distances
        float totalLength = 0f;
        // Only the drawn chords count (pts[1] to pts[Length-2]); the end legs stay 0.
        float[] segment_lengths = new float[pts.Length-1];
        for (int i = 1; i < pts.Length-2; i++)
        {
            float len = (pts[i + 1] - pts[i]).magnitude;
            segment_lengths[i] = len;
            totalLength += len;
        }

        //start loop at 1, because first & last control points do not count
        int currentSegment = 1; 
        float walked = 0f;
        double segmentLocation = 0d;

        //Find segment we are currently in
        while (true)
        {
            double percent = walked / totalLength;
            double next_percent = (walked + segment_lengths[currentSegment]) / totalLength;
            // This is the fraction of the way through the current chord's share of t. For chords
            // of 3 and 1 (total 4), t=0.9 gives 1.2 in section 1, so the loop moves on. In section
            // 2 the share runs 0.75..1.0, which gives 0.6.
            segmentLocation = (t - percent) / (next_percent - percent);

            if (segmentLocation < 0 || segmentLocation > 1)
            {
                walked += segment_lengths[currentSegment]; //add distance to what we already walked
                currentSegment++; //go to next segment
                      
            }else{
                break;
            }

            // This stops the walk on the last drawn section when t falls outside every share. The
            // clamp below then pins u to that section's end.
            if (currentSegment > numSections){
                currentSegment--;
                break;
            }
        }
        segmentLocation = Mathf.Clamp01( (float)segmentLocation);

        // The section that starts at pts[currentSegment] uses the points on either side of it.
        // Segment 2 of a 5-point array uses pts[1..4].
        Vector3 a = pts[currentSegment - 1];
        Vector3 b = pts[currentSegment];
        Vector3 c = pts[currentSegment + 1];
        Vector3 d = pts[currentSegment + 2];
        double u = segmentLocation;
        return .5f * (
            (-a + 3f * b - 3f * c + d) * (float)(u*u*u)
            + (2f * a - 5f * b + 4f * c - d) * (float)(u*u)
            + (-a + c) * (float)u
            + 2f * b
        );
    }

    /// <summary>
    /// Returns the derivative of Interp's cubic with respect to the section's local u. It is not
    /// multiplied by the number of sections.
    /// </summary>
    public static Vector3 Velocity(Vector3[] pts, float t) {
        int numSections = pts.Length - 3;
        int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
        float u = t * numSections - currPt;
        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];
        return 1.5f * (-a + 3f * b - 3f * c + d) * (u * u) + (2f * a - 5f * b + 4f * c - d) * u + .5f * c - .5f * a;
    }

    /// <summary>
    /// Draws the curve as 20 white lines sampled at t = 0, 0.05, ..., 1, plus a blue line along the
    /// velocity at t.
    /// </summary>
    public static void GizmoDraw(Vector3[] pts, float t) {
        const int PointCount=20;
        Gizmos.color = Color.white;
        Vector3 lastPoint = Interp(pts, 0f);
        for(int i=1;i<=PointCount;i++) {
            float tv=((float)i)/PointCount;
            Vector3 pt = Interp(pts, tv);
            Gizmos.DrawLine(pt, lastPoint);
            lastPoint=pt;
        }
        Gizmos.color = Color.blue;
        Vector3 ptv = Interp(pts, t);
        Gizmos.DrawLine(ptv, ptv + Velocity(pts, t));
    }
}
