/*
 * Static helpers for 2D geometry and scene queries on the XY plane. They cover perpendicular
 * vectors, debug crosses, centroids, ordering points by angle around a polygon, planes through a
 * line, and segment and line intersection. They also collect enabled PolygonCollider2D objects,
 * split by whether they sit on the Dynamic layer. The layer values are looked up once and shared
 * by both collector methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class Util  {
	/// <summary>
	/// NameToLayer returns -1 when no layer has this name.
	/// </summary>
	public static int DYNAMIC_LAYER = LayerMask.NameToLayer("Dynamic");
	public static int DYNAMIC_LAYER_BIT = 1 << LayerMask.NameToLayer("Dynamic");
	
	/// <summary>
	/// Rotates the direction 90° counterclockwise and normalizes it; (0,0) to (2,0) gives (0,1).
	/// </summary>
	public static Vector2 GetTangent(Vector2 start, Vector2 end) {
		return new Vector2( -(end.y-start.y), (end.x-start.x) ).normalized;
	}
	
	public static Vector2 Perpendicular( Vector2 pt ) {
		return new Vector2(-pt.y, pt.x);
	}
	
	public static void DrawDebugPoint( Vector3 pt, Color color, float duration = 1, float size = .2f ) {
		// Each arm reaches size on both sides of pt, so a cross spans 2*size.
		var halfsize = size;
		Debug.DrawLine( pt + new Vector3(-halfsize, 0, 0), pt + new Vector3(halfsize, 0, 0), color, duration );
		Debug.DrawLine( pt + new Vector3(0, -halfsize, 0), pt + new Vector3(0, halfsize, 0), color, duration );
		Debug.DrawLine( pt + new Vector3(0, 0,-halfsize), pt + new Vector3(0, 0, halfsize), color, duration );
	}
	
	/// <summary>
	/// Sorts list in place and returns it. The centroid comes from the collider's local points
	/// moved into world space, so list should hold world positions. The order is ascending Atan2
	/// angle from just past -π, which runs counterclockwise when y points up.
	/// </summary>
	public static List<Vector2> CalculateClockwisePointList( PolygonCollider2D collider, List<Vector2> list ) {
		var centroid = CalculateCentroid(collider.points);
		centroid = collider.transform.TransformPoint(centroid);
		list.Sort(
			(a, b) => {
				var aAngle = Mathf.Atan2(a.y - centroid.y, a.x - centroid.x);
				var bAngle = Mathf.Atan2(b.y - centroid.y, b.x - centroid.x);
				return aAngle.CompareTo(bAngle);
				
		});
		return list;
	}
	
	public static Plane CreatePlaneFromLine( Vector3 lineStart, Vector3 lineEnd ) {
		// The normal is the line direction crossed with +z, so it lies in the XY plane
		// perpendicular to the line. A line from (0,0) to (1,0) yields normal (0,1,0) through
		// lineStart.
		var plane = new Plane( Vector3.Cross( (lineStart - lineEnd).normalized, Vector3.forward ), lineStart );
		return plane;
	}
	
	/// <summary>
	/// Arithmetic mean of the vertices, not the area centroid; an empty array divides by zero.
	/// </summary>
	public static Vector3 CalculateCentroid( Vector2[] points ) {
		var centroid = new Vector2();
		
		foreach (var pt in points) {
			centroid.x += pt.x;
			centroid.y += pt.y;
		}
		
		centroid.x /= points.Length;
		centroid.y /= points.Length;
		
		return new Vector3(centroid.x, centroid.y, 0);
	}
	
	public static Vector3 CalculateCentroid( List<Vector3> points ) {
		var centroid = new Vector3();
		
		foreach (var pt in points) {
			centroid.x += pt.x;
			centroid.y += pt.y;
			centroid.z += pt.z;
		}
		
		centroid.x /= points.Count;
		centroid.y /= points.Count;
		centroid.z /= points.Count;
		
		return new Vector3(centroid.x, centroid.y, centroid.z);
	}

    public static Vector3 CalculateCentroid(Vector3 v0, Vector3 v1, Vector3 v2)
    {
		var centroid = new Vector3();

        centroid.x = (v0.x + v1.x + v2.x)/3;
        centroid.y = (v0.y + v1.y + v2.y)/3;
        centroid.z = (v0.z + v1.z + v2.z)/3;

		return new Vector3(centroid.x, centroid.y, centroid.z);
    }
	
	public static Vector3 GetPolygonCentroid( PolygonCollider2D polygon ) {
		var centroid = CalculateCentroid(polygon.points);
		centroid = polygon.transform.TransformPoint(centroid);
		return centroid;
	}
	
	public static List<PolygonCollider2D> GetStaticPolygons() {
		var list = new List<PolygonCollider2D>();
		// FindObjectsOfType returns only active objects, and disabled colliders are skipped as
		// well.
		foreach (PolygonCollider2D o in GameObject.FindObjectsOfType(typeof(PolygonCollider2D))) {
			if (!o.enabled)
				continue;
			if (o.gameObject.layer != DYNAMIC_LAYER) {
				list.Add(o);
			}
		}
		return list;
	}
	
	public static List<PolygonCollider2D> GetDynamicPolygons() {
		var list = new List<PolygonCollider2D>();
		foreach (PolygonCollider2D o in GameObject.FindObjectsOfType(typeof(PolygonCollider2D))) {
			if (!o.enabled)
				continue;
			if (o.gameObject.layer == DYNAMIC_LAYER) {
				list.Add(o);
			}
		}
		return list;		
	}
	
	/// <summary>
	/// Solves both segments parametrically: tt runs along line one and ss along line two, and a hit
	/// needs both in 0..1. Example: (0,0)-(2,0) against (1,-1)-(1,1) gives ss = tt = 0.5 and result
	/// (1,0). Parallel lines make the shared denominator 0, so the range checks fail and it returns
	/// false. Only x and y of result are written.
	/// </summary>
	public static bool IntersectLineSegments( Vector3 lineOneStart, Vector3 lineOneEnd, Vector3 lineTwoStart, Vector3 lineTwoEnd, ref Vector3 result ) {
	    var aa = lineOneEnd.x - lineOneStart.x;
	    var bb = lineOneEnd.y - lineOneStart.y;
	    var cc = lineTwoEnd.x - lineTwoStart.x;
	    var dd = lineTwoEnd.y - lineTwoStart.y;
	    var ss = (-bb * (lineOneStart.x - lineTwoStart.x) + aa * (lineOneStart.y - lineTwoStart.y)) / (-cc * bb + aa * dd);
	    var tt = ( cc * (lineOneStart.y - lineTwoStart.y) - dd * (lineOneStart.x - lineTwoStart.x)) / (-cc * bb + aa * dd);
	
	    if(ss>=0 && ss<=1 && tt>=0 && tt<=1) {
        	result.x = lineOneStart.x + (tt * aa);
	        result.y = lineOneStart.y + (tt * bb);
	        return true;
	    }
		return false;
	}

    public static bool IntersectLineSegmentsV2(Vector2 lineOneStart, Vector2 lineOneEnd, Vector2 lineTwoStart, Vector2 lineTwoEnd, ref Vector2 result)
    {
        var aa = lineOneEnd.x - lineOneStart.x;
        var bb = lineOneEnd.y - lineOneStart.y;
        var cc = lineTwoEnd.x - lineTwoStart.x;
        var dd = lineTwoEnd.y - lineTwoStart.y;
        var ss = (-bb * (lineOneStart.x - lineTwoStart.x) + aa * (lineOneStart.y - lineTwoStart.y)) / (-cc * bb + aa * dd);
        var tt = (cc * (lineOneStart.y - lineTwoStart.y) - dd * (lineOneStart.x - lineTwoStart.x)) / (-cc * bb + aa * dd);
		
        if (ss >= 0 && ss <= 1 && tt >= 0 && tt <= 1)
        {
            result.x = lineOneStart.x + (tt * aa);
            result.y = lineOneStart.y + (tt * bb);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Treats both inputs as infinite lines. The ratio along line one is not clamped, so the point
    /// may lie past either segment. Same example as above: denom 4, numerator 2, ratio 0.5, result
    /// (1,0).
    /// </summary>
    public static bool DoLinesIntersect(Vector2 lineOneStart, Vector2 lineOneEnd, Vector2 lineTwoStart, Vector2 lineTwoEnd, ref Vector2 result)
    {
   		float Ax=lineOneStart.x;
    	float Ay=lineOneStart.y;
    	float Bx=lineOneEnd.x;
    	float By=lineOneEnd.y;
    	float Cx=lineTwoStart.x;
    	float Cy=lineTwoStart.y;
    	float Dx=lineTwoEnd.x;
    	float Dy=lineTwoEnd.y;
    
    	//  Fail if either line segment is zero-length.
    	float denom = ((Dy-Cy)*(Bx-Ax) - (Dx-Cx)*(By-Ay));
    	float Numer_b = ((Dx-Cx)*(Ay-Cy) - (Dy-Cy)*(Ax-Cx));
    	if (denom == 0) return false;
		float ratio = Numer_b/denom;
    	result.x = Ax + ratio*(Bx - Ax);
    	result.y = Ay + ratio*(By - Ay);
    	
    	
    	return true;
    }
	
}
