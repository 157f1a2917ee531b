/// <summary>
/// Which Unity update loop drives a tween, including one that ignores timeScale.
/// </summary>
public enum GoUpdateType
{
	Update,
	LateUpdate,
	FixedUpdate,
	TimeScaleIndependentUpdate
}
