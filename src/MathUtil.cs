using UnityEngine;

/// <summary>
/// Static math helpers. Instances hold no state.
/// </summary>
public class MathUtil {
	
	public MathUtil ()
	{
	
	}

	public static float DistanceToPolygon(Vector2 pt, Vector2[] points)
	{
		
		return 0;
	}
}
