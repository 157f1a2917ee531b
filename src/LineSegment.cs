using UnityEngine;

public struct LineSegment { 
	public Vector2 start;
	public Vector2 end;
	
	public LineSegment( Vector2 start, Vector2 end ) {
		this.start = start;
		this.end = end;
	}
	
	public Plane CreatePlane() {
		return Util.CreatePlaneFromLine(start, end);
	}
	
	public float DistanceToPoint(Vector2 pt) {
		return DistanceToPoint(pt, start, end);
	}
	
	/// <summary>
	/// Distance from pt to the infinite line through start and end, not clamped to the segment.
	/// With start equal to end, len2 is zero and the result is NaN.
	/// </summary>
	public static float DistanceToPoint(Vector2 pt, Vector2 start, Vector2 end) {
		// get dot product of e1, e2
	    Vector2 e1 = start - end;
	    Vector2 e2 = pt - start;
	    float valDp = e2.x * e1.x + e2.y * e1.y;
	    // get squared length of e1
	    float len2 = e1.x * e1.x + e1.y * e1.y;
	    // Projection factor along e1, which points from end back to start, so positive values lie
	    // on the far side of start from end.
	    float percentage = valDp / len2;
		Vector2 nearestPoint = start + percentage * e1;
		return (pt - nearestPoint).magnitude;
	}
	
	/// <summary>
	/// Clamped version: the nearest point is limited to the segment, so points past either end
	/// measure to that endpoint.
	/// </summary>
	public static float MinimumDistanceToLineSegment( Vector2 v0, Vector2 v1, Vector2 p ) {
        // Return minimum distance between line segment vw and point p
        float l2 = (v1 - v0).sqrMagnitude;  // i.e. |w-v|^2 -  avoid a sqrt
        if (l2 == 0.0) return (p - v0).magnitude;   // v == w case
        // Consider the line extending the segment, parameterized as v + t (w - v).
        // We find projection of point p onto the line. 
        // It falls where t = [(p-v) . (w-v)] / |w-v|^2
        float t = Vector2.Dot(p - v0, v1 - v0) / l2;
        if (t < 0.0) return (p - v0).magnitude;       // Beyond the 'v' end of the segment
        else if (t > 1.0) return (p - v1).magnitude;  // Beyond the 'w' end of the segment
        Vector2 projection = v0 + t * (v1 - v0);  // Projection falls on the segment
        return (p - projection).magnitude;
	}
	
	
	/// <summary>
	/// Unlike the other branches, the degenerate case returns an unnormalized vector whose length
	/// is the distance to v0.
	/// </summary>
	public static Vector2 DirectionToLineSegment( Vector2 v0, Vector2 v1, Vector2 p ) {
        // Return direction from line segment vw to point p
        float l2 = (v1 - v0).sqrMagnitude;  // i.e. |w-v|^2 -  avoid a sqrt
        if (l2 == 0.0) return (p - v0);   // v == w case
        // Consider the line extending the segment, parameterized as v + t (w - v).
        // We find projection of point p onto the line. 
        // It falls where t = [(p-v) . (w-v)] / |w-v|^2
        float t = Vector2.Dot(p - v0, v1 - v0) / l2;
        if (t < 0.0) return (p - v0).normalized;       // Beyond the 'v' end of the segment
        else if (t > 1.0) return (p - v1).normalized;  // Beyond the 'w' end of the segment
        Vector2 projection = v0 + t * (v1 - v0);  // Projection falls on the segment
        return (p - projection).normalized;
	}
	
	/// <summary>
	/// Sign of the 2D cross product of (end - start) and (testPos - start). True means testPos lies
	/// counter-clockwise (left) of the directed line, and points exactly on the line give false.
	/// </summary>
	public bool GetSide( Vector2 testPos ) {
        float slope_x = (end.x - start.x);
        float slope_y = (end.y - start.y);
		return slope_x * (testPos.y - start.y) - slope_y * (testPos.x - start.x) > 0;
	}
	
	
}
