/*
 * Holds one pointer sample, either filled from explicit values or copied field by field from a
 * Unity Touch.
 */
using UnityEngine;

public struct tk2dUITouch
{
	public const int MOUSE_POINTER_FINGER_ID = 9999;
	
	public tk2dUITouch (TouchPhase _phase, int _fingerId, Vector2 _position, Vector2 _deltaPosition, float _deltaTime)
	{
		phase = _phase;
		fingerId = _fingerId;
		position = _position;
		deltaPosition = _deltaPosition;
		deltaTime = _deltaTime;
	}
	
	public tk2dUITouch (Touch touch)
	{
		phase = touch.phase;
		fingerId = touch.fingerId;
		position = touch.position;
		deltaPosition = touch.deltaPosition;
		deltaTime = touch.deltaTime;
	}
	
	public TouchPhase phase {get; private set;}
	
	public int fingerId {get; private set;}
	
	public Vector2 position {get; private set;}
	
	/// <summary>
	/// Unlike the other properties, this setter is public, so movement can be changed after
	/// construction.
	/// </summary>
	public Vector2 deltaPosition {get; set;}
	
	public float deltaTime {get; private set;}

	public override string ToString ()
	{
		// Comma-joined fields in declaration order.
		return phase.ToString() + "," + fingerId + "," + position+ "," + deltaPosition + "," + deltaTime; 
	}
}
