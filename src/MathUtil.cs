using UnityEngine;

/// <summary>
/// Static math helpers. Instances hold no state.
/// </summary>
public class MathUtil {
	
	public MathUtil ()
	{
	
	}

	/// <summary>
	/// Distance from pt to the nearest edge of the closed polygon; the last point joins the first.
	/// </summary>
	public static float DistanceToPolygon(Vector2 pt, Vector2[] points)
	{
		float min = float.MaxValue;
		for (int i = 0; i < points.Length; i++) {
			min = Mathf.Min(min, LineSegment.MinimumDistanceToLineSegment(points[i], points[(i + 1) % points.Length], pt));
		}
		return min;
	}
}
