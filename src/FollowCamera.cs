/*
 * Moves the camera toward a target with per-axis SmoothDamp, or snaps to it when locked, and keeps
 * the whole view inside the AreaBounds rectangle read once in Awake.
 */
using System.Linq;
using UnityEngine;

public class FollowCamera : MonoBehaviour {

	public float minRadius = .5f;
	public float speed = .1f;
	Vector3 smoothVelocity = Vector3.zero;
	public Transform target;
	public bool locked;

	public Collider2D areaCollider;
	public Vector3 areaTL;
	public Vector3 areaBR;
	float viewWidth;
	float viewHeight;

	public Camera cam;

	void Awake() {
		areaCollider = GameObject.FindGameObjectWithTag("AreaBounds").GetComponent<Collider2D>();
		Bounds b = areaCollider.bounds;
		areaTL = new Vector3(b.min.x, b.max.y, 0);
		areaBR = new Vector3(b.max.x, b.min.y, 0);
		// The bounds are cached first; disabling the collider then takes it out of collisions and
		// triggers.
		areaCollider.enabled = false;
	}

	// Use this for initialization
	void Start () {
		// The view size is measured in world units once at Start; later changes to the camera's
		// view are not picked up.
		viewWidth = cam.ViewportToWorldPoint(new Vector3(1, 0, 0)).x - cam.ViewportToWorldPoint(new Vector3(0, 0, 0)).x;
		viewHeight = cam.ViewportToWorldPoint(new Vector3(0, 1, 0)).y - cam.ViewportToWorldPoint(new Vector3(0, 0, 0)).y;
	}

	public void SetTarget(Transform newTarget, bool moveInstantly = false) {
		target = newTarget;
		// Clears the velocity SmoothDamp carries, so the new chase starts from rest.
		smoothVelocity = Vector3.zero;
		if(moveInstantly) {
			transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
		}
	}

	void FixedUpdate() {
		if(target == null) {
			transform.position = Clamp(transform.position);
			return;
		}

		Vector3 targPos = target.position;
		Vector3 curPos = transform.position;
		Vector3 moveToPos = new Vector3();

		if(!locked) {
			moveToPos.x = Mathf.SmoothDamp(curPos.x, targPos.x, ref smoothVelocity.x, speed);
			moveToPos.y = Mathf.SmoothDamp(curPos.y, targPos.y, ref smoothVelocity.y, speed);
		} else {
			moveToPos = targPos;
		}
		moveToPos.z = curPos.z;


		// A NaN velocity is reset to zero so it does not stay in SmoothDamp's ref state for later
		// steps.
		if(float.IsNaN(smoothVelocity.y)) {
			smoothVelocity.y = 0;
		}
		if(float.IsNaN(smoothVelocity.x)) {
			smoothVelocity.x = 0;
		}

		moveToPos = Clamp(moveToPos);

		transform.position = moveToPos;
	}

	public Vector3 Clamp(Vector3 pos) {

		// Keeps the view's edges inside the area: with x from 0 to 100 and a view 20 wide, the
		// center stays within 10 to 90. If the area is narrower than the view, the left edge wins
		// on x and the top edge wins on y, since those bounds are applied last.
		pos.x = Mathf.Max(Mathf.Min(pos.x, areaBR.x - viewWidth/2), areaTL.x + viewWidth/2);
		pos.y = Mathf.Min(Mathf.Max(pos.y, areaBR.y + viewHeight/2), areaTL.y - viewHeight/2);
		return pos;
	}
}
