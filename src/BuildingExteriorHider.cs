using UnityEngine;

[RequireComponent (typeof (BoxCollider2D))]
public class BuildingExteriorHider : MonoBehaviour {
	public GameObject exterior;

	// Use this for initialization
	void Start () {
		exterior.SetActive(true);
	}

	/// <summary>
	/// Any 2D collider entering the trigger hides the exterior, not just the player.
	/// </summary>
	void OnTriggerEnter2D(Collider2D c) {
		exterior.SetActive(false);
	}

	void OnTriggerExit2D(Collider2D c) {
		exterior.SetActive(true);
	}
}
