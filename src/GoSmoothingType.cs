/// <summary>
/// Chooses linear or spherical interpolation when smoothing.
/// </summary>
public enum GoSmoothingType
{
	Lerp,
	Slerp
}
