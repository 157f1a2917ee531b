/*
 * A draggable item inside an open container. On grab it moves to the drag layer and depth and
 * brings out the food sack. While held it eases toward the grabber position plus offset. On
 * release it either goes into the sack, when its trigger flag says it is over it, or is thrown
 * back with a capped impulse at its starting depth. Trigger enter and exit keep the inContainer
 * and overSack flags that release and Reset rely on.
 */
using UnityEngine;

public class ContainerItem : Grabbable {
    public bool inContainer;
    public bool overSack;
	public ItemType itemType;
	public Vector3 startingLocalPosition;
	public Quaternion startingLocalRotation;

	public Vector2 velo = Vector2.zero;
	Rigidbody2D body; // used in release
    /// <summary>
    /// World z captured in Start; OnRelease restores it so a dropped item leaves the drag depth.
    /// </summary>
    float originalZ;

    float grabTime;

	void Start () {
        startingLocalPosition = transform.localPosition;
        startingLocalRotation = transform.localRotation;
        
        body = GetComponent<Rigidbody2D>();

        originalZ = transform.position.z;
    }
	
	void Update () {

    }

    public override void OnGrab() {
        base.OnGrab();
        // Layer used while held. OnRelease moves slow drops to the ContainerFront layer.
        gameObject.layer = Layers.CONTAINER_DRAG_INT;

        transform.position = transform.position.SetZ(GameController.instance.containerSystem.dragZ);

		GameController.instance.containerSystem.foodsack.bringOut();
        
        AudioLibrary.sfx(AudioLibrary.list.grabItem);
        grabTime = Time.time;
    }

    public override void OnUpdateGrab(Vector3 position) {
        base.OnUpdateGrab(position);

        // follow the grabber with the item offset
        var p = transform.position;
        p.x = position.x + GameController.instance.containerSystem.grabber.grabItemOffset.x;
        p.y = position.y + GameController.instance.containerSystem.grabber.grabItemOffset.y;

        // handle blend between grabber position and grabbable offset
        float t = 1-Mathf.Clamp01((Time.time - grabTime) / GameController.instance.containerSystem.itemSmoothTime);
        var v = transform.position - p;
        p.x += v.x * t;
        p.y += v.y * t;

        transform.position = p;
    }

    public override void Reset() {
        transform.localPosition = startingLocalPosition;
        transform.localRotation = startingLocalRotation;
        overSack = false;
        inContainer = true; 
    }

	void OnTriggerEnter2D(Collider2D c) {
		if (c.CompareTag("InsideContainer")) {
			inContainer = true;
		}

		if (c.CompareTag("FoodSack")) {
			overSack = true;
		}
	}

	void OnTriggerExit2D(Collider2D c) {
		if (c.CompareTag("InsideContainer")) {
			inContainer = false;
		}

		if (c.CompareTag("FoodSack")) {
			overSack = false;
		}
	}

    public override void OnRelease(Vector3 velocity) {
        base.OnRelease(velocity);

		if (overSack) {
            AudioLibrary.sfx(AudioLibrary.list.itemInSack);
			GameController.instance.containerSystem.foodsack.PutItem(this);
		} else {
            AudioLibrary.sfx(AudioLibrary.list.releaseItem);
			GameController.instance.containerSystem.foodsack.putaway();

			// With the ContainerSystem initializers (scale 3, cap 10), a release velocity of (4,
			// 3) becomes (12, 9), length 15, and is clamped to (8, 6).
			var v = velocity * GameController.instance.containerSystem.throwVeloScaler;
			if (v.magnitude > GameController.instance.containerSystem.maxThrowVelo) {
				v = v.normalized * GameController.instance.containerSystem.maxThrowVelo;
			}

			//drop item back to the bottom
			transform.position = transform.position.SetZ(originalZ);
            
			// The layer test uses the scaled and clamped velocity, so with a cap of 10 and
			// chuckVelo of 100 every drop takes the front layer.
			if (v.magnitude < GameController.instance.containerSystem.chuckVelo) {
                gameObject.layer = Layers.CONTAINER_FRONT_INT;
            }
            body.AddForce(v, ForceMode2D.Impulse);
		}
    }
}
