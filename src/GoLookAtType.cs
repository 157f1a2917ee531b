/// <summary>
/// Selects what a path tween faces: nothing, the next path node, or a transform.
/// </summary>
public enum GoLookAtType
{
	None,
	NextPathNode,
	TargetTransform
}
