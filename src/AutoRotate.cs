using UnityEngine;

public class AutoRotate : MonoBehaviour {
	private Transform _xform;
	public float rotationSpeed = 1f;
	
	// Use this for initialization
	void Start () {
		_xform = this.transform;
	}
	
	// Update is called once per frame
	void Update () {
		// rotationSpeed is in degrees per second about local z. It stops when timeScale is zero.
		_xform.Rotate(Vector3.forward, rotationSpeed*Time.deltaTime);
	}
}
