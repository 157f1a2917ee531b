/// <summary>
/// Four facing directions; Samsquanch chooses animation frames and horizontal flip from it.
/// </summary>
public enum LookDir
{
	Right,
	Up,
	Left,
	Down

    
}
