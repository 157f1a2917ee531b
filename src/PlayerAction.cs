/*
 * Represents one thing the player can do on an object, chosen by type: open or close a container,
 * toggle a door, or hide. Label gives the button text and prefers the inspector override. Execute
 * applies the action through GameController's container system and player, and plays the matching
 * sound. A door counts as closed while its target object is active, so closing a door also pushes
 * overlapping player and enemy colliders out of it vertically.
 */
using UnityEngine;

public class PlayerAction : MonoBehaviour
{
    public ActionType type;
    public GameObject target;
    public Transform hideTarget;

    public string actionLabel;

    public string Label
    {
        get
        {
            // A non-empty override wins over every type-based label.
            if (actionLabel != null && actionLabel.Length > 0)
            {
                return actionLabel;
            }

            if (type == ActionType.OpenDoor)
            {
                // An active target is the closed door itself, so the prompt offers to open it.
                if (target.activeInHierarchy)
                    return "OPEN";
                else
                    return "CLOSE";
            }

            if (type == ActionType.OpenContainer)
            {
                return "RUMMAGE";
            }
            if (type == ActionType.Hide)
            {
                return GameController.instance.player.invisible ? "STOP HIDING" : "HIDE";
            }
            return "PERFORM ACTION";
        }
    }

    public bool IsRightClick
    {
        get
        {
            return type == ActionType.Hide && GameController.instance.player.invisible;
        }
    }

    public tk2dSprite targetSprite;

    public void Execute()
    {
        if (type == ActionType.OpenContainer)
        {
            var cData = target.GetComponent<ContainerData>();

            if (cData == null)
                Debug.LogError("CONTAINER NEEDS DATA", target);

            // Acting on the container that is already open closes it; any other container is
            // opened instead.
            if (GameController.instance.containerSystem.currentContainer != cData)
                GameController.instance.containerSystem.OpenContainer(cData);
            else
                GameController.instance.containerSystem.CloseContainer();
        }
        else if (type == ActionType.OpenDoor)
        {
            // The toggle runs first, so activeSelf below reads the new state: true means the door
            // has just closed.
            target.SetActive(!target.activeSelf);
            if (target.activeSelf)
            {

                //when closing a door, check if anything is in the way, if so, move it out of the way
                AudioLibrary.sfx(AudioLibrary.list.closeDoor);
                var doorCollider = target.GetComponent<Collider2D>();
                Debug.DrawLine(doorCollider.bounds.min, doorCollider.bounds.max, Color.red, 10f);
                // Only colliders on the Player and Enemy layers get pushed out.
                var overlaps = Physics2D.OverlapAreaAll(doorCollider.bounds.min, doorCollider.bounds.max, 1 << Layers.PLAYER_INT | 1 << Layers.ENEMY_INT);
                foreach (var overlap in overlaps)
                {
                    if (overlap == doorCollider)
                        continue;
                    Debug.DrawLine(overlap.bounds.min, overlap.bounds.max, Color.yellow, 10f);
                    Vector3 diff;
                    // Colliders centred below the door move down until their top meets its bottom,
                    // and the others move up. Example: with the door at y 0..2, a collider at y
                    // -1..0.5 (centre -0.25) moves by 0 - 0.5 = -0.5 and ends at y 0.
                    if (overlap.bounds.center.y < doorCollider.bounds.center.y)
                    {
                        diff = new Vector3(0, doorCollider.bounds.min.y - overlap.bounds.max.y, 0);                        
                    }
                    else
                    {
                        diff = new Vector3(0, doorCollider.bounds.max.y - overlap.bounds.min.y, 0);
                    }
                    overlap.transform.position = overlap.transform.position + diff;
                    
                }

            }
            else
            {
                AudioLibrary.sfx(AudioLibrary.list.openDoor);
            }
        }
        else if (type == ActionType.Hide)
        {
            if (!GameController.instance.player.invisible)
            {
                AudioLibrary.sfx(AudioLibrary.list.hide);
                // Saved before the teleport below, so unhiding can put the player back where they
                // stood.
                GameController.instance.player.oldHidePos = GameController.instance.player.transform.position;
                GameController.instance.player.invisible = true;
                GameController.instance.player.renderer.enabled = false;
                GameController.instance.player.collider.enabled = false;
                GameController.instance.player.movementDisabled = true;
                // Falls back to the target's position when no hide point is set.
                GameController.instance.player.transform.position = hideTarget != null ? hideTarget.position : target.transform.position;
            }
            else
            {
                AudioLibrary.sfx(AudioLibrary.list.unhide);
                // Restores the position first, then brings back rendering, collision and movement.
                GameController.instance.player.transform.position = GameController.instance.player.oldHidePos;
                GameController.instance.player.invisible = false;
                GameController.instance.player.renderer.enabled = true;
                GameController.instance.player.collider.enabled = true;
                GameController.instance.player.movementDisabled = false;

            }
        }
    }
}
