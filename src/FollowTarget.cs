/*
 * Each LateUpdate moves this object's x and y toward target, easing with SmoothDamp over speed
 * seconds or snapping when locked, and keeps its own z.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour {
	public Transform target;
	public bool locked;
	public float minRadius = 0.5f;
	public float speed = 0.1f;
	private Vector3 smoothVelocity=Vector3.zero;
	
	// Use this for initialization
	void Start () {
		
	}
	public void SetTarget(Transform newTarget, bool moveInstantly=false)
	{
		target = newTarget;
		// Clears leftover velocity so the new chase starts from rest.
		smoothVelocity = Vector3.zero;
		if (moveInstantly)
			transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
	}
	
	void LateUpdate () 
	{
		if (target == null)
			return;
		
		Vector3 targetPos = target.position;
		Vector3 currentPos = transform.position;
		Vector3 newPos = new Vector3();
		if (!locked)
		{
			newPos.x = Mathf.SmoothDamp(currentPos.x, targetPos.x, ref smoothVelocity.x, speed);
			newPos.y = Mathf.SmoothDamp(currentPos.y, targetPos.y, ref smoothVelocity.y, speed);
		}
		else {
			newPos = targetPos;
		}
		newPos.z = currentPos.z;
		transform.position = newPos;		
		
		// A NaN velocity would carry into every later SmoothDamp call, so it is reset.
		if (float.IsNaN(smoothVelocity.y))
			smoothVelocity.y=0;
		if (float.IsNaN(smoothVelocity.x))
			smoothVelocity.x=0;
	}
}
