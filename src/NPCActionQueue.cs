/*
 * Runs one action at a time for a camper. The first Update starts the head action, and when an
 * action finishes the next one starts in the same tick. By default the list loops; with
 * removeOnComplete, finished actions are dropped and the queue empties.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCActionQueue {

	public NPCAction currentAction;

	public List<NPCAction> actions = new List<NPCAction>();

	public Camper target;

	public bool removeOnComplete;

	public NPCActionQueue(Camper target, bool removeOnComplete = false) {
		this.target = target;
		this.removeOnComplete = removeOnComplete;
	}

	
	public void Update() {
		if (actions.Count == 0) {
			return;
		}

		// current action begins.
		if (currentAction == null) {
			currentAction = actions[0];
			currentAction.Start();
		}

		// update it there's one
		currentAction.Update();

		// go to the next, reset when completing the last
		if (currentAction.IsFinished()) {
			if(removeOnComplete) {
				actions.Remove(currentAction);
				currentAction = actions.Count > 0 ? actions[0] : null;
            } else if (currentAction == actions[actions.Count - 1]) { 
				currentAction = actions[0];
			} else {
				currentAction = actions[(actions.IndexOf(currentAction) + 1) % actions.Count];
            }

            if (currentAction != null) {
				currentAction.Start();
			}
		}
    }

	public void Add(NPCAction action) {
		// Sets the target that the action's Start and Update rely on.
		action.target = target;
        actions.Add(action);
    }
}
