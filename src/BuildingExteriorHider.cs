using UnityEngine;

[RequireComponent (typeof (BoxCollider2D))]
public class BuildingExteriorHider : MonoBehaviour {
	public GameObject exterior;

	// Use this for initialization
	void Start () {
		exterior.SetActive(true);
	}

	/// <summary>
	/// Only the player entering the trigger hides the exterior; campers coming and going leave it as it is.
	/// </summary>
	void OnTriggerEnter2D(Collider2D c) {
		if (c.GetComponent<Samsquanch>() != null) exterior.SetActive(false);
	}

	void OnTriggerExit2D(Collider2D c) {
		if (c.GetComponent<Samsquanch>() != null) exterior.SetActive(true);
	}
}
