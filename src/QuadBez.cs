/*
 * Evaluates a quadratic Bezier curve from st to en through one control point, with its derivative
 * and an editor gizmo showing the control lines.
 */
using UnityEngine;

public static class QuadBez {
    public static Vector3 Interp(Vector3 st, Vector3 en, Vector3 ctrl, float t) {
        float rt = 1f - t;
        // At t=0.5 this gives 0.25*st + 0.5*ctrl + 0.25*en.
        return rt * rt * st + 2f * rt * t * ctrl + t * t * en;
    }

    public static Vector3 Velocity(Vector3 st, Vector3 en, Vector3 ctrl, float t) {
        // This is 2(1-t)(ctrl-st) + 2t(en-ctrl) expanded. At t=0 it gives 2*(ctrl-st).
        return (2f * st - 4f * ctrl + 2f * en) * t + (2f * ctrl - 2f * st);
    }

    public static void GizmoDraw(Vector3 st, Vector3 en, Vector3 ctrl, float t) {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(st, ctrl);
        Gizmos.DrawLine(ctrl, en);
        Gizmos.color = Color.white;
        const int PointCount=20;
        Vector3 lastPoint = st;
        for(int i=1;i<=PointCount;i++) {
            float tv=((float)i)/PointCount;
            Vector3 pt = Interp(st, en, ctrl, tv);
            Gizmos.DrawLine(pt, lastPoint);
            lastPoint=pt;
        }
        Gizmos.color = Color.blue;
        Vector3 ptv = Interp(st, en, ctrl, t);
        Gizmos.DrawLine(ptv, ptv + Velocity(st, en, ctrl, t));
    }
}
