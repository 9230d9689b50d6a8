// Stand-in for the spline movement script: Spline.MoveOnPath and EasingType, moving along the first commit's CRSpline.
using UnityEngine;

public enum EasingType {
	Cubic
}

public static class Spline {
	/// <summary>
	/// Advances pathPosition (0 at the first transform, 1 at the last) by speed times the frame time
	/// over the path's length, and returns the point of the Catmull-Rom curve through the path at
	/// that position once eased. lookAheadAmount is not used: nothing here turns the mover.
	/// </summary>
	public static Vector3 MoveOnPath (Transform[] path, Vector3 currentPosition, ref float pathPosition, float speed, float lookAheadAmount, EasingType ease, bool easeIn, bool easeOut) {
		if (path == null || path.Length == 0)
			return currentPosition;
		if (path.Length == 1)
			return path[0].position;

		// The ends are doubled so the curve runs from the first transform to the last.
		Vector3[] points = new Vector3[path.Length + 2];
		for (int i = 0; i < path.Length; i++)
			points[i + 1] = path[i].position;
		points[0] = points[1];
		points[points.Length - 1] = points[points.Length - 2];

		float length = 0;
		for (int i = 0; i < path.Length - 1; i++)
			length += (path[i + 1].position - path[i].position).magnitude;

		if (length > 0)
			pathPosition = Mathf.Clamp01(pathPosition + speed * Time.deltaTime / length);
		else
			pathPosition = 1;

		return CRSpline.Interp(points, Ease(pathPosition, ease, easeIn, easeOut));
	}

	private static float Ease (float t, EasingType ease, bool easeIn, bool easeOut) {
		switch (ease) {
		case EasingType.Cubic:
			if (easeIn && easeOut)
				return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
			if (easeIn)
				return t * t * t;
			if (easeOut)
				return 1 - (1 - t) * (1 - t) * (1 - t);
			return t;
		default:
			return t;
		}
	}
}
