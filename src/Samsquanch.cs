/*
 * Drives the player character: each frame Update turns keyboard or right-mouse input into
 * moveForce, and FixedUpdate applies moveForce as a force on the Rigidbody2D at walk or sneak
 * speed. Interaction triggers the player stands in are stacked in actions, with the newest acting
 * as the current action that actionText shows and DoAction runs. A sighting meter rises when
 * campers see or are bumped by the player, decays after a cooldown, is copied to GameController's
 * sightingBar by UpdateBar, and ends the game at sightingThreshold. UpdateAnimation turns velocity
 * direction and the anim counter into a sprite frame and footstep sounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Samsquanch : MonoBehaviour
{
	public GameController gameController;
	public tk2dSprite spriteAnim;
	public float walkSpeed;
	public float sneakSpeed;
	public float sneakMovementPenalty = 0.4f;
	private bool isSneaking;

	[System.NonSerialized]
	public Rigidbody2D body;

	[System.NonSerialized]
	public List<PlayerAction> actions = new List<PlayerAction>();
	public List<ItemType> items = new List<ItemType>();


	public tk2dTextMesh actionText;
	public tk2dSprite actionIcon;

	public float actionIconOffsetX;

	public bool inputDisabled;
	public bool actionDisabled;
	public bool movementDisabled;

	public bool invisible;

	/// <summary>
	/// Screen-space distance the mouse must be from the player before right-mouse movement starts.
	/// </summary>
	public float minMouseMoveDistance = 40;
	/// <summary>
	/// Within this distance, right-mouse movement switches to sneaking.
	/// </summary>
	public float minSneakMoveDistance = 100;

	public Renderer renderer;
	public Collider2D collider;
	public Vector3 oldHidePos;

	/// <summary>
	/// While forceWalkSeconds is above zero, FixedUpdate pushes along forceWalk and Update ignores
	/// input.
	/// </summary>
	public Vector2 forceWalk;
	public float forceWalkSeconds;

	public Transform followTarget;

	public Vector2 moveForce;


	private float lastFootstepTime;

	[Header("ANIM STUFF")]

	//ANIM OFFSETS


	[Space(10)]
	public int frontStandFrame = 1;
	/// <summary>
	/// Walk cycles are inclusive ranges of length End + 1 - Start; front 2 to 33 gives 32 frames.
	/// </summary>
	public int frontFrameStart = 2;
	public int frontFrameEnd = 33;

	[Space(10)]
	public int sideStandFrame = 1;
	public int sideFrameStart = 2;
	/// <summary>
	/// A range of 2 to 2 has length 1, so walking sideways always shows frame 2.
	/// </summary>
	public int sideFrameEnd = 2;

	[Space(10)]
	public int backStandFrame = 1;
	public int backFrameStart = 2;
	public int backFrameEnd = 2;

	[Header ("FOOTSTEPS")]
	public List<int> footstepFrames = new List<int>();
	public float minTimeBetweenSteps = 0.5f;

	//OTHER ANIM STUFF
	[Header("OTHER ANIM STUFF")]
	public float anim;
	public float animationScaler = 1f;

	public LookDir lookDir = LookDir.Right; 

	public float minAnimVelocity = 50f;
	public float minXAnimVelocity = 200f;
	public float animStandVelocity = 10f;

	public int frameOffset;

	/// <summary>
	/// Alternates footstep sounds: odd counts play footstepB, even counts footstepA.
	/// </summary>
	int footstepCount;

	public bool insideHouse;

	public float sightingThreshold = 100f;
	/// <summary>
	/// Ranges from 0 to sightingThreshold; UpdateBar shows it as a fraction.
	/// </summary>
	public float sighting;
	public float sightingResetSpeed = 1f;
	public float sightingResetCooldown = 1f; 
	/// <summary>
	/// Starting at -1 lets decay begin as soon as the cooldown has elapsed.
	/// </summary>
	private float lastSightingTime = -1f;
	public float minimumSightingValue= 0.1f;
	public float camperSightingScaler = 0.5f;
	public float bumpSightingPenalty = 100;
	void Awake() {
		body = GetComponent<Rigidbody2D>();
		// Action text stays hidden until UpdateActions finds an action.
		actionText.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () {
		UpdateBar();
	}

	public void Update () {

		// Cleared first so a frame with input disabled applies no leftover movement.
		moveForce = Vector2.zero;


		// Alpha moves at most 0.1 per frame, so a full fade takes about ten frames.
		float textAlpha = 1f;
		if (GameController.instance.containerSystem.IsDoingStuff || inputDisabled || actionDisabled) {
			textAlpha = 0;
		}
		actionText.ColorAlpha = Mathf.MoveTowards(actionText.ColorAlpha, textAlpha, 0.1f);
		actionIcon.ColorAlpha = actionText.ColorAlpha;
		
		// During a forced walk, only animation runs; input, actions and sighting decay wait.
		if (forceWalkSeconds > 0) {
			UpdateAnimation();
			return;
		}

		// Walking backwards keeps removals from skipping elements; actions whose component is no
		// longer active and enabled are dropped.
		for (int i = actions.Count - 1; i >= 0; i--) {
			PlayerAction a = actions[i];
			if (!a.isActiveAndEnabled) {
				actions.Remove(a);
				UpdateActions();
			}
		}

		//update the alertness
		if (Time.time - lastSightingTime > sightingResetCooldown) {
			if (sighting > 0) {
				sighting -= sightingResetSpeed * Time.deltaTime;
				if (sighting < 0) {
					sighting = 0;
				}
				UpdateBar();
			}
		}

		if (!inputDisabled) {
			Vector2 moveDir = Vector2.zero;

			if (!movementDisabled) {
				// Left wins when both left and right are held; up likewise wins over down.
				if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey (KeyCode.A)) {
					moveDir.x = -1;
				}
				else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey (KeyCode.D)) {
					moveDir.x = 1;
				}

				if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey (KeyCode.W)) {
					moveDir.y = 1;
				}
				else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey (KeyCode.S)) {
					moveDir.y = -1;
				}

				if (Input.GetKey(KeyCode.LeftShift)) {
					isSneaking = true;
				}
				else{
					isSneaking = false;
				}

				//move with mouse
				if (Input.GetMouseButton(1) && !GameController.instance.containerSystem.IsDoingStuff) {
					Vector3 playerToMouseScreenSpace = Input.mousePosition - GameController.instance.gameCamera.WorldToScreenPoint(this.transform.position);
					playerToMouseScreenSpace.y *= 0.5f; //squaches down the distance on the y axis

					if (playerToMouseScreenSpace.magnitude > minMouseMoveDistance) {
						moveDir = playerToMouseScreenSpace;
						isSneaking = playerToMouseScreenSpace.magnitude <= minSneakMoveDistance;
					}
				}
			}
			if (!actionDisabled) {
				// Keys always trigger; a mouse click triggers only while no container is open and
				// only the button matching the action's IsRightClick.
				if (CurrentAction != null && (
						Input.GetKeyDown(KeyCode.Z) ||
						Input.GetKeyDown(KeyCode.Space) ||
						Input.GetKeyDown(KeyCode.E) ||  
						(!GameController.instance.containerSystem.IsOpen && (
							(!CurrentAction.IsRightClick && Input.GetMouseButtonDown(0)) ||
							 (CurrentAction.IsRightClick && Input.GetMouseButtonDown(1)))
						)
					)) {
					DoAction();
				}
			}

			moveForce = moveDir;


			// Any movement closes an open container.
			if (moveDir.sqrMagnitude > 0) {
				GameController.instance.containerSystem.CloseContainer();
			}


		}

		UpdateAnimation();
	}

	void FixedUpdate() {

		// The forced walk counts down in fixed time and replaces input while it lasts.
		if (forceWalkSeconds > 0) {
			forceWalkSeconds -= Time.fixedDeltaTime;
			if (forceWalkSeconds < 0) {
				forceWalkSeconds = 0;
			}
			moveForce = forceWalk;
		}


		float finalSpeed = isSneaking ? sneakSpeed : walkSpeed;
		// Normalizing gives diagonal and mouse movement the same force as a single key.
		body.AddForce(moveForce.normalized * finalSpeed, ForceMode2D.Force);

		// Below minAnimVelocity the counter holds, so the walk frame freezes.
		if (body.velocity.magnitude > minAnimVelocity) {
			anim += body.velocity.magnitude * animationScaler;
		}
	}

	/// <summary>
	/// Counts matching entries one by one, since items may hold duplicates.
	/// </summary>
	public int GetItemCount(ItemType t) {
		int count = 0;

		foreach (ItemType _t in items) {
			if (_t == t) {
				count ++;
			}
		}

		return count;
	}

	public void UpdateAnimation() {
		bool standing = false;

		// Facing changes only above minAnimVelocity; the input direction, when present, wins over
		// the velocity direction.
		if (body.velocity.magnitude > minAnimVelocity) {
			float velocityRad = body.velocity.VectorToRad();

			LookDir newLookDir = Camper.DirFromAngle(velocityRad);

			if (moveForce.magnitude > 0) {
				newLookDir = Camper.DirFromAngle(moveForce.VectorToRad());
			}

			lookDir = newLookDir;

		}
		// Under animStandVelocity the counter resets and the stand frame is used.
		if (body.velocity.magnitude < animStandVelocity) {
			anim = 0;
			standing = true;
		}

		int animFrame = Mathf.FloorToInt(anim) + frameOffset;

		int frame = 0;
		spriteAnim.FlipX = false;
		if (lookDir == LookDir.Left) {
			if (standing) {
				frame = sideStandFrame;
			} else {
				// With anim 40 and offset 0, the front cycle gives 2 + 40 % 32 = 10; left reuses
				// the side frames, flipped.
				frame = sideFrameStart + (animFrame) % (sideFrameEnd + 1 - sideFrameStart);
			}
			spriteAnim.FlipX = true;
		} else if (lookDir == LookDir.Right) {
			if (standing) {
				frame = sideStandFrame;
			} else {
				frame = sideFrameStart + (animFrame) % (sideFrameEnd + 1 - sideFrameStart);
			}
		} else if (lookDir == LookDir.Up) {
			if (standing) {
				frame = backStandFrame;
			} else {
				frame = backFrameStart + (animFrame) % (backFrameEnd + 1 - backFrameStart);
			}
		} else {
			if (standing) {
				frame = frontStandFrame;
			} else {
				frame = frontFrameStart + (animFrame) % (frontFrameEnd + 1 - frontFrameStart);
			}
		}

		string frameName;
		// Pads to four digits: frame 7 becomes satch_anim_0007 and frame 12 becomes
		// satch_anim_0012.
		if (frame < 10) {
			frameName = "satch_anim_000" + frame;
		} else {
			frameName = "satch_anim_00" + frame;
		}

		spriteAnim.SetSprite(frameName);


		// A listed frame plays a step at most once per minTimeBetweenSteps, even though the frame
		// shows for several updates.
		if (footstepFrames.Contains(frame)) {
			if (Time.time - lastFootstepTime > minTimeBetweenSteps) {
				lastFootstepTime = Time.time;

				footstepCount ++;
				if (footstepCount  % 2 == 0) {
					AudioLibrary.sfx(AudioLibrary.list.footstepA);
				} else {
					AudioLibrary.sfx(AudioLibrary.list.footstepB);
				}

			}
		}
	}

	/// <summary>
	/// Works on a copy and removes each match, so duplicate requirements need as many carried
	/// items: requiring two Eggs while carrying one finds 1 of 2 and returns false.
	/// </summary>
	public bool HasIngredients() {
		List<ItemType> playerIngs = new List<ItemType>(items);
		int found = 0;
		foreach (ItemType t in GameController.instance.levelRequirements.ingredientsRequired) {
			if (playerIngs.Contains(t)) {
				playerIngs.Remove(t);
				found++;
			}
		}

		return found >= GameController.instance.levelRequirements.ingredientsRequired.Count;
	}

	/// <summary>
	/// Shows the newest action's label and matching mouse icon, or hides the text when none remain
	/// or actions are disabled.
	/// </summary>
	void UpdateActions() {
		string oldText = actionText.text;
		if (actions.Count > 0 && !actionDisabled) {
			PlayerAction currentAction = actions[actions.Count - 1];
			actionText.gameObject.SetActive(true);
			actionText.text = currentAction.Label;

			actionIcon.SetSprite(currentAction.IsRightClick ? "right_click" : "left_click");

		} else {
			actionText.text = string.Empty;
			actionText.gameObject.SetActive(false);
		}

		// A changed label restarts at alpha 0 so Update fades it in.
		if (oldText != actionText.text) {
			actionText.ColorAlpha = 0f;
			actionIcon.ColorAlpha = 0f;
		}

		//put icon position on end of text
		Vector3 iconPos = actionIcon.transform.localPosition;
		// Icon x follows the minimum x of the text's estimated bounds, plus actionIconOffsetX.
		iconPos.x = actionText.GetEstimatedMeshBoundsForString(actionText.text).min.x + actionIconOffsetX;
		actionIcon.transform.localPosition = iconPos;

	}

	public PlayerAction CurrentAction {
		get {
			// Null when the player is inside no action trigger.
			return actions.Count > 0 ? actions[actions.Count - 1] : null;
		}
	}

	void DoAction() {
		if (actions.Count == 0) {
			return;
		}
		if (actionDisabled) {
			return;
		}


		PlayerAction action = actions[actions.Count - 1];
		action.Execute();

		// Refreshes the label after the action has run.
		UpdateActions();
	}


	public void PickUpItem(ContainerItem item) {
		Debug.Log("GetItem " + item.itemType);
		// Appends without limit; repeated pickups are counted by GetItemCount.
		items.Add(item.itemType);

	}

	void OnCollisionEnter2D (Collision2D c) {

		// Bumping a camper makes it look at the player, queues a wait and a line of speech, and
		// raises sighting; the game-over check runs only in SeenByCamper.
		if (c.collider.GetComponent<Camper>() != null) {
			Camper camper = c.collider.GetComponent<Camper>();
			camper.LookAt(this.transform.position, 3);
			camper.AddPriorityAction(new WaitAction(1f));
			camper.AddPriorityAction(new SayAction("wut wuz that"));
			sighting += bumpSightingPenalty;
			UpdateBar();
		}
	}

	//TRIGGERS FOR CAM BOUNDS
	void OnTriggerEnter2D (Collider2D collider) {

		if (collider.GetComponent<OutOfBounds>() != null) {
			// Leaving the area is ignored while input is disabled.
			if (!inputDisabled) {
				GameController.instance.LeaveArea();
			}
		} 
		if (collider.GetComponent<PlayerAction>() != null) {
			PlayerAction playerAction = collider.GetComponent<PlayerAction>();
			// Re-entering a trigger adds no duplicate, so it does not become the current action
			// again.
			if (!actions.Contains(playerAction)) {
				actions.Add(playerAction);
			}
			UpdateActions();
		}

		if (collider.GetComponent<BuildingExteriorHider>() != null) {
			// Flag tracks whether the player is inside a BuildingExteriorHider trigger.
			insideHouse = true;
		}
	}

	
	//TRIGGERS FOR CAM BOUNDS
	void OnTriggerExit2D (Collider2D collider) {	
		if (collider.GetComponent<PlayerAction>() != null) {
			PlayerAction playerAction = collider.GetComponent<PlayerAction>();
			// Removing the trigger's action hands the label to the next newest one.
			actions.Remove(playerAction);
			UpdateActions();

		}

		if (collider.GetComponent<BuildingExteriorHider>() != null) {
			insideHouse = false;
		}

	}

	/// <summary>
	/// Raises sighting by at least minimumSightingValue, scaled and clamped to the threshold:
	/// quality 0.05 with minimum 0.1 and scaler 0.5 adds 0.05. Any sighting closes an open
	/// container; reaching the threshold calls GameOver, otherwise the decay cooldown restarts.
	/// </summary>
	public void SeenByCamper(float sightQuality, Camper camper) {
		sightQuality = Mathf.Max(minimumSightingValue, sightQuality);
		sighting += sightQuality * camperSightingScaler;

		sighting = Mathf.Min(sightingThreshold, sighting);

		if (GameController.instance.containerSystem.IsOpen) {
			GameController.instance.containerSystem.CloseContainer();
		}

		UpdateBar();
		if (sighting >= sightingThreshold) {
			GameController.instance.GameOver(camper);
		} else {
			lastSightingTime = Time.time;
		}
	}

	public void UpdateBar() {
		// Passes the meter as a fraction of sightingThreshold.
		GameController.instance.sightingBar.value = sighting / sightingThreshold;
	}
}
