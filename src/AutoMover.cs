using UnityEngine;

public class AutoMover : MonoBehaviour {
	public Vector3 delta;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// delta is in units per second along local axes and is scaled by timeScale, so movement
		// stops when paused.
		transform.Translate(delta*Time.deltaTime);
	}
}
