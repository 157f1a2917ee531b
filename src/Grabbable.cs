/*
 * Base for things the grabber can hold; every hook here is empty, and subclasses override the ones
 * they need.
 */
using UnityEngine;

public class Grabbable : MonoBehaviour {
    [System.NonSerialized]
    public bool isGrabbed;

    public virtual void OnGrab() {
    }

    public virtual void OnUpdateGrab(Vector3 position) {

    }

     public virtual void OnFixedUpdateGrab(Vector3 position) { // for rigidbodies...

     }

    public virtual void OnRelease(Vector3 velocity) {
    }

    public virtual void Reset() {

    }


   
}
