/*
 * Evaluates a cubic Bezier curve from st to en with two control points, in Bernstein form. Also
 * gives its derivative in t and an editor gizmo of the curve with its handles.
 */
using UnityEngine;

public static class CubicBez {
    public static Vector3 Interp(Vector3 st, Vector3 en, Vector3 ctrl1, Vector3 ctrl2, float t) {
        float rt = 1f - t;
        return rt * rt * rt * st + 3f * rt * rt * t * ctrl1 + 3f * rt * t * t * ctrl2 + t * t * t * en;
    }

    public static Vector3 Velocity(Vector3 st, Vector3 en, Vector3 ctrl1, Vector3 ctrl2, float t) {
        // Gives the derivative of Interp. At t=0 it is 3*(ctrl1-st), and at t=1 it is
        // 3*(en-ctrl2).
        return (-3f * st + 9f * ctrl1 - 9f * ctrl2 + 3f * en) * t * t + (6f * st - 12f * ctrl1 + 6f * ctrl2) * t + (-3f * st + 3f * ctrl1);
    }

    /// <summary>
    /// Draws red lines from st to ctrl1 and from ctrl2 to en, the curve as 20 white lines, and a
    /// blue tangent at t.
    /// </summary>
    public static void GizmoDraw(Vector3 st, Vector3 en, Vector3 ctrl1, Vector3 ctrl2, float t) {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(st, ctrl1);
        Gizmos.DrawLine(ctrl2, en);
        Gizmos.color = Color.white;
        const int PointCount=20;
        Vector3 lastPoint = st;
        for(int i=1;i<=PointCount;i++) {
            float tv=((float)i)/PointCount;
            Vector3 pt = Interp(st, en, ctrl1, ctrl2, tv);
            Gizmos.DrawLine(pt, lastPoint);
            lastPoint=pt;
        }
        Gizmos.color = Color.blue;
        Vector3 ptv = Interp(st, en, ctrl1, ctrl2, t);
        Gizmos.DrawLine(ptv, ptv + Velocity(st, en, ctrl1, ctrl2, t));
    }
}
