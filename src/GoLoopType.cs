/// <summary>
/// Loop modes: restart from the beginning each cycle, or ping-pong back and forth.
/// </summary>
public enum GoLoopType
{
	RestartFromBeginning,
	PingPong
}
