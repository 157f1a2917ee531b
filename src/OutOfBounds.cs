using UnityEngine;

/// <summary>
/// Acts only as a marker component.
/// </summary>
public class OutOfBounds : MonoBehaviour {
	
    public OutOfBounds() {}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
