/*
 * Sets the object's z from its y plus offset, so depth order follows height on screen; z is set at
 * Start and whenever Sort is called.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortableObject : MonoBehaviour {

	protected Transform xform;
	public float offset; //for fine tuning the vert pos

	// Use this for initialization
	void Start () {
		xform = transform;
		Sort ();
	}

	public void Sort () {
		
		Vector3 _pos = xform.position;
		_pos.z = Constants.SORT_FROM + (_pos.y + offset) / Constants.SORT_LENGTH;
		xform.position = _pos;
	}

	void OnDrawGizmosSelected(){
		Gizmos.color = Color.magenta;
		// Magenta line marks the sorting height, 300 units to each side.
		Gizmos.DrawLine(new Vector3(this.transform.position.x - 300, this.transform.position.y + offset, 0), new Vector3(this.transform.position.x + 300, this.transform.position.y + offset, 0));
	}
}
