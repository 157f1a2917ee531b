/*
 * Moves a grabbing hand with the mouse inside the minPos–maxPos box, slides the arm's base along x
 * to follow, and forwards drags to the Grabbable on the pressed UI item. Press, release and hover
 * events come from every tk2dUIItem under levelContainers. While an item is held, FixedUpdate
 * keeps the last five per-step moves, and their average goes to OnRelease as the throw velocity.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class Grabber : MonoBehaviour {
	public Camera cam;
	public Transform containerObject;
	public tk2dSprite handSprite;
	public tk2dSprite armSprite;
	public Transform minPos;
	public Transform maxPos;
	public Transform rotationBase;
	public float grabberSlideDistance = 40;

	public Vector2 lastPos;
	private Vector3 origHandScale;
	bool isOverSomething;
	public Vector2 grabItemOffset;
	public float handHoverClaspSpeed = 30f;
	public SineWaveSettings handHoverShakeWave;

	/// <summary>
	/// The five most recent per-fixed-step displacements, oldest first; the list always keeps five
	/// entries.
	/// </summary>
	List<Vector2> velocities = new List<Vector2>(){Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero};
	public Grabbable grabbedItem;
	// Use this for initialization
	void Start () {
		origHandScale = handSprite.scale;
		// The true argument includes inactive items, so containers hidden at Start are wired up as
		// well.
		foreach(tk2dUIItem item  in GameController.instance.levelContainers.GetComponentsInChildren<tk2dUIItem>(true)) {
			item.OnDownUIItem += GrabItem;
			item.OnReleaseUIItem += ReleaseItem;
			item.OnHoverOverUIItem += HoverOverItem;
			item.OnHoverOutUIItem += HoverOutItem;

			item.isHoverEnabled = true;
		}
	}

	public float YRange{
		get{
			// Hand position as a fraction of the box, 0 at minPos and 1 at maxPos.
			return (transform.position.y - minPos.position.y)/ (maxPos.position.y - minPos.position.y);
		}
	}

	public float XRange {
		get {
			return (transform.position.x - minPos.position.x)/ (maxPos.position.x - minPos.position.x);
		}
	}

	// Update is called once per frame
	void Update () {
		//position
		Vector3 newPos = transform.position;
		Vector3 mouse = cam.ScreenToWorldPoint(Input.mousePosition);
		newPos.x = mouse.x;
		newPos.y = mouse.y;


		newPos.x = Mathf.Max(minPos.position.x, Mathf.Min(maxPos.position.x, newPos.x));
		newPos.y = Mathf.Max(minPos.position.y, Mathf.Min(maxPos.position.y, newPos.y));
		transform.position = newPos;

		//slide the whole base
		float xDiff = newPos.x - rotationBase.position.x;
		// The base follows only when the hand is more than grabberSlideDistance away. With a
		// distance of 40 and a gap of 55, the base moves 15 toward the hand, leaving the gap at
		// 40.
		if(Mathf.Abs(xDiff) > grabberSlideDistance){
			Vector3 newRotBasePos = rotationBase.position;
			newRotBasePos.x += Mathf.Sign(xDiff) * (Mathf.Abs(xDiff) - grabberSlideDistance);
			rotationBase.position = newRotBasePos;
		}

		Debug.DrawLine(transform.position, rotationBase.position, Color.red);

		//hand rotation
		float ang = ((Vector2)(transform.position - rotationBase.position)).VectorToRad();
		transform.localRotation = Quaternion.AngleAxis(ang * Mathf.Rad2Deg - 90, Vector3.forward);

		if(grabbedItem != null) {
			// The held item gets the clamped position each frame, not the raw mouse position.
			grabbedItem.OnUpdateGrab(newPos);
		}

		if(grabbedItem != null) {
			handSprite.SetSprite("hand_closed");
			handSprite.transform.localRotation = Quaternion.identity;

		} else if(isOverSomething) {
			handSprite.SetSprite(	Mathf.Sin(Time.time * handHoverClaspSpeed) > 0f ? "hand_hover" : "hand_open");
			handSprite.transform.localRotation = Quaternion.AngleAxis(handHoverShakeWave.GetValue(), Vector3.forward);
		} else {
			handSprite.SetSprite("hand_open");
			handSprite.transform.localRotation = Quaternion.identity;
		}
	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position, transform.position + (Vector3)GrabVelocity);
	}

	void FixedUpdate() {
		Vector3 pos = transform.position;
		if(grabbedItem != null) {
			// Samples are taken only while holding, but lastPos is updated every step, so the
			// first sample after a grab is a single step's motion.
			velocities.Add(pos - (Vector3)lastPos);
			velocities.RemoveAt(0);
			grabbedItem.OnFixedUpdateGrab(pos);
		}
		lastPos = pos;
	}

	#region CALLBACKS
	public void GrabItem(tk2dUIItem item){
		for(int i = 0; i < velocities.Count; i++){
			// Clears old motion so a throw reflects only the current grab.
			velocities[i] = Vector2.zero;
		}
		if(item.GetComponent<Grabbable>() != null){
			grabbedItem = item.GetComponent<Grabbable>();
			grabbedItem.OnGrab();
		}
	}

	/// <summary>
	/// Puts the held item back through its Reset, with no throw, and drops it.
	/// </summary>
	public void ResetItem(){
		if(grabbedItem != null){
			grabbedItem.Reset();
			grabbedItem = null;
		}
	}

	public Vector2 GrabVelocity{
		get{
			Vector2 sum = Vector2.zero;
			foreach(Vector2 v in velocities){
				sum += v;
			}
			// Average move per fixed step; for example, x samples of 0, 0, 1, 2 and 2 give 1 unit
			// per step.
			sum = sum/velocities.Count;
			return sum;
		}
	}

	/// <summary>
	/// Releases whatever is held, whichever item raised the event, and passes the averaged
	/// velocity.
	/// </summary>
	public void ReleaseItem(tk2dUIItem item){
		if(grabbedItem != null){
			grabbedItem.OnRelease(GrabVelocity);
			grabbedItem = null;
		}
	}

	public void HoverOverItem(tk2dUIItem item){
		isOverSomething = true;
	}

	public void HoverOutItem(tk2dUIItem item){
		isOverSomething = false;
	}
	#endregion
}
