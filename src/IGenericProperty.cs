/// <summary>
/// Exposes a property's name as a string through propertyName.
/// </summary>
public interface IGenericProperty
{
	string propertyName { get; }
}
