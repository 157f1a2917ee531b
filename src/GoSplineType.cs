/// <summary>
/// Spline kinds: straight line, quadratic and cubic Bezier, and Catmull-Rom.
/// </summary>
public enum GoSplineType
{
	StraightLine,
	QuadraticBezier,
	CubicBezier,
	CatmullRom
}
