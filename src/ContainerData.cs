/*
 * Describes one container and registers it with the container system in Awake, then switches its
 * own object off, so it starts hidden yet stays reachable from that list. IsOpen compares the door
 * opener's open value with its pivot.
 */
using UnityEngine;

public class ContainerData : MonoBehaviour {
	public string label;
	public Transform worldObject;
	public bool messedWith=false;
	public bool doorOpen = false;
    public ContainerType type;
	public DoorOpener doorOpener;
	public GameObject door;
	
	public bool IsOpen { 
		get { return doorOpener.openValue >= doorOpener.pivotPoint;  }
	}

    public float verticalPlay = 40f;
    public float horizontalPlay = 40f;

    void Awake()
    {
        if (!door.activeSelf)
        {
            door.SetActive(true);
        }
        // GameController.instance must already exist when this Awake runs.
        GameController.instance.containerSystem.containers.Add(this);

        if (doorOpener == null)
        {
            doorOpener = GetComponentInChildren<DoorOpener>();
        }
        if (doorOpener == null)
        {
            Debug.LogError("container has no door opener !?!?", this);
        }

        gameObject.SetActive(false);
        
    }	
}
