using UnityEngine;

/// <summary>
/// Acts only as a marker component.
/// </summary>
public class NavNode : MonoBehaviour {

    public NavNode() {}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
