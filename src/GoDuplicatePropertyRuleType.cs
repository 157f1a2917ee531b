/// <summary>
/// Options for handling a tween property that duplicates one already running.
/// </summary>
public enum GoDuplicatePropertyRuleType
{
	None,
	RemoveRunningProperty,
	DontAddCurrentProperty
}
