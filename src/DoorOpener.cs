/*
 * Lets the grabber slide a door open by dragging. The drag position between the start point and
 * doorSlideOpenPosition becomes an openValue from 0 to 1, which lerps scaleTarget's scale and
 * moves it to openDoorZ once past pivotPoint. On release the door tweens fully open or shut,
 * chosen by pivotPoint unless the release is a fast throw.
 */
using UnityEngine;

public class DoorOpener: Grabbable {

	public float openValue;
	public Vector3 targetOpenScale;
	Vector3 startingScale;
	public Transform scaleTarget;

	public float openDoorZ;

	Vector3 startPosition;
	private Vector3 targetStartLocal;

	public Transform doorSlideOpenPosition;

	public bool Xaxis;
	public SimpleTweenSettings tweenSettings;

	public float pivotPoint = 0.76f;

	public float containerThrowVelocity = 5.0f;
	// Use this for initialization
	void Start () {
		// The drag origin is this object's world position at Start; doorSlideOpenPosition marks
		// the fully open end.
		startPosition = transform.position;
		startingScale = scaleTarget.transform.localScale;
		targetStartLocal = scaleTarget.transform.localPosition;
	}

	// Update is called once per frame
	void Update () {
	}


	public void tweenClosed(float duration = 0.5f) {
		openValue = 0;
		// Stops any running release tween so the two tweens don't fight over the scale.
		Go.killAllTweensWithTarget(scaleTarget);
		Go.to(scaleTarget, duration, tweenSettings.Config.scale(GetScale(0)).onUpdate((x) =>{ UpdateDoorZ();}));
	}

	public Vector3 GetScale(float openVal) {
		return Vector3.Lerp(startingScale, targetOpenScale, Mathf.Clamp01(openVal));
	}

	public void ResetOpenState() {
		openValue = 0;
		scaleTarget.localScale = GetScale(openValue);
	}

	public override void OnGrab(){
		base.OnGrab();
		// Cancels any settle tween so the drag controls the scale at once.
		Go.killAllTweensWithTarget(scaleTarget);
	}

	public override void OnUpdateGrab(Vector3 dragPosition){
		float openVal = 0;
		if(Xaxis) {
			// For example, start x 0, open x 10 and drag x 4 give 0.4; drags outside that range
			// clamp to 0 or 1.
			openVal = Mathf.InverseLerp(startPosition.x, doorSlideOpenPosition.position.x, dragPosition.x);
		}else{
			openVal = Mathf.InverseLerp(startPosition.y, doorSlideOpenPosition.position.y, dragPosition.y);
		}
		openValue = 	Mathf.Clamp01(openVal);
		scaleTarget.localScale = GetScale(openValue);
		UpdateDoorZ();
	}

	void UpdateDoorZ(){
		scaleTarget.SetLocalZ(openValue > pivotPoint ? openDoorZ : targetStartLocal.z);
	}

	public override void Reset() {
		// Settles as a release with no velocity would, so a door past pivotPoint still ends open.
		OnRelease(Vector3.zero);
	}

	public override void OnRelease(Vector3 velocity){
		base.OnRelease(velocity);
		float finalVal = 0;
		if(openValue > pivotPoint) {
			finalVal = 1;
		}
		if(Xaxis) {
			// A throw faster than containerThrowVelocity overrides the pivot rule. On the x axis a
			// leftward throw opens and a rightward one closes; on the y axis an upward throw opens
			// and a downward one closes.
			if(velocity.x < -containerThrowVelocity) {
				finalVal = 1;
			} else if(velocity.x > containerThrowVelocity){
				finalVal = 0;
			}
		}else{
			if(velocity.y < -containerThrowVelocity) {
				finalVal = 0;
			} else if(velocity.y > containerThrowVelocity){
				finalVal = 1;
			}
		}
		openValue = 	finalVal;
		Go.to(scaleTarget, tweenSettings.duration, tweenSettings.Config.scale(GetScale(finalVal)).onUpdate((x) =>{ UpdateDoorZ(); }));
	}
}
