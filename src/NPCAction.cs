/*
 * Steps a camper runs through a queue. Start runs once when the action becomes current, Update
 * runs on each queue tick, and IsFinished decides when to move on. The base finishes at once.
 * Start records Time.fixedTime, which WaitAction measures against. Each action needs its target
 * camper set before Start.
 */
using UnityEngine;

public class NPCAction {

	public Camper target;

	public float startTime;

	public virtual void Start() {
        startTime = Time.fixedTime;
    }
    public virtual void Update() {
    }

    public virtual bool IsFinished() {
		return true;
    }
}

public class GotoAction : NPCAction {

	public Vector3 targetPos;

	public GotoAction(Vector3 pos) {
		targetPos = pos;
    }

    public override void Update() {
		// move closer until we reach it
		var delta = (Vector2)(targetPos - target.transform.position);
        var goDir = delta.normalized;

		// Within one sixtieth of speed it snaps exactly onto the target and stops; for example,
		// speed 30 gives 0.5 units. Otherwise it pushes toward the target with a force equal to
		// speed.
		if (delta.magnitude < target.speed / 60) {
            target.transform.position = targetPos;
            target.body.velocity = Vector2.zero;
        } else {
            target.body.AddForce(goDir * target.speed);
        }
    }

	public override bool IsFinished() {
		// Done within 0.1 units, since 0.01 is a squared distance.
		return ((Vector2)(targetPos - target.transform.position)).sqrMagnitude < .01f;
    }


}

public class SayAction : NPCAction {

    public string str;

    public SayAction(string s) {
		str = s;
    }

	public override void Start() {
		base.Start();
		target.Speak(str);
    }

}

public class LookAction : NPCAction {

	public LookDir dir =LookDir.Down;

    public LookAction(LookDir dir) {
		this.dir = dir;
    }

    /// <summary>
    /// Case-insensitive; any other name keeps the Down default.
    /// </summary>
    public LookAction(string dirName) {
        dirName = dirName.ToLowerInvariant();

        if (dirName == "up") dir = LookDir.Up;
        if (dirName == "down") dir = LookDir.Down;
        if (dirName == "left") dir = LookDir.Left;
        if (dirName == "right") dir = LookDir.Right;
    }

	public override void Start() {
        base.Start();

        target.setViewDir(dir);
    }
}

public class CheckContainerAction : NPCAction {
    
	public string containerName;
	public string itemTypeName;

	ContainerData container;

	public CheckContainerAction(string containerName, string itemTypeName = null) {
		this.containerName = containerName;
		this.itemTypeName = itemTypeName;

		// Looked up by name once, at construction, in the container list; the first match wins.
		foreach (var c in GameController.instance.containerSystem.containers) {
			if (c.name == containerName) {
				container = c;
				break;
            }
        }

        if (container == null)
			Debug.LogError("cannot find container " + containerName, target);
    }

    public override void Start() {
        base.Start();

        // A camper reacts to a messed-with container only once. Containers that were only left
        // open are not recorded, so their door is reset on every check.
        if (target.containersChecked.Contains(container))
            return;
        
		if (container.messedWith) {
			if (container.type == ContainerType.Fridge) {
				target.AddPriorityAction(new SayAction(GameController.instance.dialog.FridgeMessedWith));
			} else if (container.type == ContainerType.Cooler) {
				target.AddPriorityAction(new SayAction(GameController.instance.dialog.CoolerMessedWith));
			} else {
				target.AddPriorityAction(new SayAction(GameController.instance.dialog.ContainerMessedWith));
			}
			target.containersChecked.Add(container);

            // close its door to show they closed it.
            container.doorOpener.ResetOpenState();

		} else if (container.doorOpen) {
			container.doorOpener.ResetOpenState();
		}
    }

    public override bool IsFinished() {
        return true;
    }
}

public class WaitAction : NPCAction {
	public float length;

    public WaitAction(float seconds) {
		length = seconds;
    }

	public override bool IsFinished() {
		// A 999-second wait, as GameController uses, keeps the camper on this action.
		return Time.fixedTime - startTime >= length;
    }
}
