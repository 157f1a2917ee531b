/*
 * Drives a patrolling NPC. Start parses a text script into an action queue, and FixedUpdate runs a
 * priority queue ahead of that queue. Update checks whether the player is inside a view cone and
 * unobstructed. Each sighting adds to the sighting meter, which decays after a cooldown and ends
 * the game at the threshold. Facing is kept both as a radian angle and as a four-way LookDir:
 * movement, LookAt and setViewDir keep the two in step, and UpdateSprite picks the stand or walk
 * frame from LookDir.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System;
using Prime31.StateKit;

public class Camper : MonoBehaviour {
	public float viewRadius = 100f;
	public float coneWidthDegrees = 50f;
	public float swivelRadius = 20f;
	public float speed = 100f;
	public float chaseSpeed = 200f;
	public GameController game;
	public tk2dSprite spriteAnim;

	[NonSerialized]
	public Rigidbody2D body;
	/// <summary>
	/// Facing in radians, with 0 along +x and angles growing counterclockwise as in
	/// ViewAngleFromDir; the cone, the gizmo and the sight test all read it.
	/// </summary>
	public float viewAngle;

	[Space(10)]
	[Header("ANIM STUFF")]
	public int frontStandFrame = 1;
	public int frontFrameStart = 2;
	public int frontFrameEnd = 33;
	[Space(10)]
	public int sideStandFrame = 1;
	public int sideFrameStart = 2;
	public int sideFrameEnd = 2;
	[Space(10)]
	public int backStandFrame = 1;
	public int backFrameStart = 2;
	public int backFrameEnd = 2;

	public float standVelocity = 3;
	public float animationScaler = 1;
	public string animNameBase = "camper_a_anim";
	public AnimationCurve distanceSightingCurve;
	public AnimationCurve angleSightingCurve;

	public float sightingThreshold = 100;
	public float sightingResetSpeed = 1;
	public float sightingResetCooldown = 1;
	public float minimumSightingValue = 0.1f;
	public float camperSightingScaler = 0.5f;
	public float bumpSightingPenalty = 100;
	/// <summary>
	/// Time of the last sighting that did not end the game; the decay in Update waits
	/// sightingResetCooldown seconds after it.
	/// </summary>
	private float lastSightingTime = -1;
	public float distanceSightingScaler = 1;
	public float angleSightingScaler = 1;
	public float minDistValue = 4;
	public float minAngleValue = 1;

	/// <summary>
	/// One-slot buffer reused by CheckRay; only the hit count is read, so one slot is enough.
	/// </summary>
	private RaycastHit2D[] results = new RaycastHit2D[1];
	public LayerMask layerMask;
	public ChatBubble chatBubble;
	public CamperVisionMeter visionMeter;
	[MultilineAttribute(10)]
	public string patrolActionsStr;
	[NonSerialized]
	public NPCActionQueue actionQueue;
	[NonSerialized]
	public NPCActionQueue priorityQueue;
	private SKStateMachine<Camper> stateMachine;

	public List<ContainerData> containersChecked = new List<ContainerData>();
	private PatrolState patrolState;
	private ChaseState chaseState;
	public tk2dSprite visionCone;
	public LookDir viewDir;
	/// <summary>
	/// Seconds during which walking updates viewDir but leaves viewAngle alone, so a gaze set by
	/// LookAt holds during a move.
	/// </summary>
	private float ignoreVelocityAngleTime = 0;
	public int frameOffset;
	public float anim;
	/// <summary>
	/// Accumulated detection, kept between 0 and sightingThreshold; visionMeter shows it as a
	/// fraction.
	/// </summary>
	public float sighting;

	void Awake(){
		chatBubble.gameObject.SetActive(false);
		body = GetComponent<Rigidbody2D>();
		patrolState = new PatrolState();
		chaseState = new ChaseState();
		stateMachine = new SKStateMachine<Camper>(this, patrolState);

		viewAngle = ViewAngleFromDir(viewDir);

		// Needs body and spriteAnim already set, since UpdateSprite reads the body's velocity.
		UpdateSprite();


	}

	void Start () {
		game = GameController.instance;
		// Registers with the shared controller; game must be set before Update runs, as VizCheck
		// reads game.player.
		GameController.instance.campers.Add(this);
		actionQueue = new NPCActionQueue(this, false);
		priorityQueue = new NPCActionQueue(this, true);
		// Each line is a command word followed by space-separated arguments, e.g. "goto Node3" or
		// "wait 1500".
		if(patrolActionsStr.Length > 0){
			string[] lines = patrolActionsStr.Split('\n');
			foreach(string l in lines) {
				string[] split = l.Split(' ');
				string type = split[0];
				if(type == "goto") {

					actionQueue.Add(new GotoAction(GetGotoPos(split[1])));
				}
				else if(type == "say"){
					// Drops the four characters "say " so the rest of the line, spaces included,
					// becomes the text.
					actionQueue.Add(new SayAction(l.Substring(4)));
				}
				else if(type == "wait"){
					// Converts milliseconds to seconds: "wait 1500" queues a 1.5 second wait.
					actionQueue.Add(new WaitAction(float.Parse(split[1])/1000));
				}
				else if(type == "checkcontainer") {
					actionQueue.Add(
						new CheckContainerAction(split[1], split.Length > 2 ? split[2] : null)
					);
				}
				else if(type == "look"){
					actionQueue.Add(new LookAction(split[1]));

				}else{
					// Blank lines also land here, since their command word is empty.
					Debug.LogError("unknown npc action '"+type + "' ", this);
				}
			}
		}

	}

	Vector3 GetGotoPos(string nodeName) {
		// "_start" means the camper's position at the moment Start runs.
		if(nodeName == "_start") {
			return transform.position;
		}
		GameObject node = GameObject.Find(nodeName);
		if(node == null) {
			// A missing node is logged, and the camper's own position is used as the goto target.
			Debug.LogError("Cannot find goto target '" + nodeName+ "'");
		} else {
			return node.transform.position;
		}
		return transform.position;
	}

	public void LookAt(Vector2 position, float ignoreVelocityAngleTime = 0f){

		viewAngle = (position - (Vector2)transform.position).VectorToRad();
		viewDir = DirFromAngle(viewAngle);
		Debug.Log("LOOK AT DIR " +viewDir);
		// Adds rather than sets, so overlapping calls extend the time viewAngle stays fixed
		// against walking.
		this.ignoreVelocityAngleTime += ignoreVelocityAngleTime;
	}


	public void AddPriorityAction(NPCAction action){
		priorityQueue.Add(action);
	}


	void Update(){
		// Decay starts only sightingResetCooldown seconds after the last sighting. At
		// sightingResetSpeed 1, the meter then falls one unit per second and stops at zero.
		if(Time.time - lastSightingTime > sightingResetCooldown && sighting > 0) {
			sighting -= sightingResetSpeed * Time.deltaTime;
			if(sighting < 0) {
				sighting = 0;
			}
			UpdateBar();
		}
		VizCheck();
		UpdateAnimation();
		UpdateSprite();

		visionCone.transform.localRotation = Quaternion.AngleAxis(viewAngle * Mathf.Rad2Deg + 90, Vector3.forward);

	}

	void FixedUpdate(){
		// While priority actions remain, the patrol queue is not advanced, so its current action
		// is left where it stopped.
		if(priorityQueue.actions.Count > 0){
			priorityQueue.Update();
		}
		else {
			actionQueue.Update();
		}
	}

	public void setViewDir(LookDir dir) {
		viewDir = dir;
		viewAngle = ViewAngleFromDir(dir);
	}

	public void UpdateAnimation() {
		// Counts down the LookAt hold each frame and settles at zero.
		if(ignoreVelocityAngleTime <= 0){
			ignoreVelocityAngleTime = 0;
		}else{
			ignoreVelocityAngleTime -= Time.deltaTime;
		}
		// Only the patrol queue's current action is checked here, not the priority queue's.
		bool isMoving = actionQueue.currentAction is GotoAction;
		if(body.velocity.magnitude > 5
			&& isMoving
		) {
			// The frame counter grows with speed each frame; UpdateSprite floors it into a frame
			// index.
			anim += body.velocity.magnitude * animationScaler;
			viewDir = DirFromVector(body.velocity);
			if(ignoreVelocityAngleTime <= 0){
				viewAngle = ViewAngleFromDir(viewDir);
			}
		}
	}


	public static LookDir DirFromVector(Vector2 vec) {
		return DirFromAngle(vec.VectorToRad());
	}

	/// <summary>
	/// Rounds to the nearest quarter turn counterclockwise from +x: index 0 near 0, 1 near π/2, 2
	/// near π and 3 near 3π/2. The +π/2 and +3 together add four quarters, which the %4 removes.
	/// For example, rad 3 gives 3/1.571 + 4 = 5.91, which rounds to 6 and gives index 2. Negative
	/// angles are wrapped first so the modulo stays non-negative.
	/// </summary>
	public static LookDir DirFromAngle(float rad) {
		if( rad < 0){
			rad += Mathf.PI * 2;
		}
		int dir = Mathf.RoundToInt((rad + Mathf.PI/2  ) / (Mathf.PI / 2) + 3)%4;
		return (LookDir)dir;
	}
	[ContextMenu("TEST VIEW DIR S NAP")]
	public void TESTsnap(){
		viewDir = (LookDir)(Mathf.RoundToInt((viewAngle + Mathf.PI/2  ) / (Mathf.PI / 2) + 3)%4);
		Debug.Log("viewdir " + viewDir);
	}

	/// <summary>
	/// Inverse of DirFromAngle for the four exact directions; any value other than Down, Up or Left
	/// gives 0.
	/// </summary>
	public float ViewAngleFromDir(LookDir dir) {
		if(dir == LookDir.Down) {
			return -Mathf.PI/2;
		} else if(dir == LookDir.Up) {
			return Mathf.PI/2;
		} else if(dir == LookDir.Left) {
			return Mathf.PI;
		} else {// RIGHT
			return 0;
		}
	}

	public void UpdateSprite() {
		spriteAnim.FlipX = false;
		// Below standVelocity the stand frame is shown and the walk counter restarts at zero.
		bool isStill = body.velocity.magnitude < standVelocity;
		if(isStill) {
			anim = 0;
		}
		int animInd = Mathf.FloorToInt(anim) + frameOffset;
		int frameNum = 0;
		spriteAnim.FlipX = false;
		if(viewDir == LookDir.Left) {// LEFT
			if(isStill) {
				frameNum = sideStandFrame;
			} else {
				frameNum = sideFrameStart + animInd%(sideFrameEnd - sideFrameStart+1);
			}

		}else if(viewDir == LookDir.Right) {// RIGHT
			if(isStill) {
				frameNum = sideStandFrame;
			} else {
				frameNum = sideFrameStart + animInd%(sideFrameEnd - sideFrameStart+1);
			}
			// Right reuses the side frames mirrored, while Left shows them unflipped.
			spriteAnim.FlipX = true;
		} else if(viewDir == LookDir.Up) {
			if(isStill) {
				frameNum = backStandFrame;
			} else {
				frameNum = backFrameStart + animInd%(backFrameEnd - backFrameStart+1);
			}
		} else {// DOWN
			if(isStill) {
				frameNum = frontStandFrame;
			} else {
				// Walk frames cycle through start to end inclusive. With front frames 2 to 33 (32
				// frames), an index of 40 gives 2 + 40 % 32 = 10.
				frameNum = frontFrameStart + animInd%(frontFrameEnd - frontFrameStart+1);
			}
		}

		string animName;
		// Pads the frame number to four digits, so frame 7 becomes "_0007" and frame 12 becomes
		// "_0012".
		if(frameNum < 10) {
			animName = animNameBase + "_000"+frameNum;
		} else {
			animName = animNameBase + "_00"+frameNum;
		}

		spriteAnim.SetSprite(animName);
	}

	public void Speak(string txt){
		chatBubble.Init(txt);
	}

	public void VizCheck() {
		Vector3 playerPos = game.player.transform.position;
		Vector3 pos = transform.position;
		// An invisible player is never detected, and the meter gets nothing.
		if(game.player.invisible){
			return;
		}

		Vector3 dirToPlayer = playerPos - pos;
		if(dirToPlayer.magnitude > viewRadius) {
			return;
		}

		// Both angles carry the same +π/2 offset, so this is the gap between the facing and the
		// player's bearing; coneWidthDegrees is the gap allowed to either side.
		var angleDiff = Mathf.Abs(Mathf.DeltaAngle((viewAngle+Mathf.PI/2) * Mathf.Rad2Deg, AngleToPlayer *  Mathf.Rad2Deg));
		if(angleDiff > coneWidthDegrees) {
			return;
		}

		if(HasLineOfSight()) {
			Debug.DrawLine(pos, playerPos, Color.green);

			// Scaled by frame time, so detection builds per second rather than per frame.
			SeeSasquatch(SightingQuality()*Time.deltaTime);

		}
	}

	public void SeeSasquatch(float sightQuality) {
		// The floor applies after the frame-time scaling, so each frame the player is seen adds at
		// least minimumSightingValue × camperSightingScaler, e.g. 0.1 × 0.5 = 0.05.
		sightQuality = Mathf.Max(minimumSightingValue, sightQuality);


		sighting += sightQuality * camperSightingScaler;


		if(sighting > sightingThreshold) {
			sighting = sightingThreshold;
		}
		// Once the meter passes 30% of the threshold, any open container is shut.
		if( GameController.instance.containerSystem.IsOpen && sighting > sightingThreshold*0.3f) {
			GameController.instance.containerSystem.CloseContainer();
		}

		UpdateBar();


		// On reaching the threshold the game ends, and lastSightingTime is left unchanged.
		if(sighting >= sightingThreshold) {
			GameController.instance.GameOver(this);
		} else {
			lastSightingTime = Time.time;
		}
	}

	public void UpdateBar(){
		visionMeter.value = sighting/sightingThreshold;
	}

	/// <summary>
	/// dist runs from 1 at the camper to 0 at viewRadius, and angle from 1 dead ahead to 0 at the
	/// cone edge. Each goes through its curve and scaler and is floored at its minimum. With the
	/// default minimums of 4 and 1, any curve values below those still yield 4 × 1 = 4.
	/// </summary>
	public float SightingQuality() {
		Vector3 playerPos = game.player.transform.position;
		Vector3 pos = transform.position;
		float angleToPlayer = AngleToPlayer;
		float dist = 1- Vector2.Distance(playerPos, pos)/viewRadius;
		var angle = 1 - Mathf.Abs(Mathf.DeltaAngle((viewAngle+Mathf.PI/2) * Mathf.Rad2Deg, angleToPlayer *  Mathf.Rad2Deg) / coneWidthDegrees);
		dist = Mathf.Max(minDistValue, distanceSightingCurve.Evaluate(Mathf.Clamp01(dist)) * distanceSightingScaler);
		angle = Mathf.Max(minAngleValue, angleSightingCurve.Evaluate(Mathf.Clamp01(angle)) * angleSightingScaler);

		return dist*angle;
	}

	public float AngleToPlayer {
		get {
			Vector3 playerPos = game.player.transform.position;
			Vector3 pos = transform.position;

			// Bearing to the player plus π/2, matching the offset that VizCheck and
			// SightingQuality add to viewAngle.
			return Mathf.Atan2(playerPos.y-pos.y, playerPos.x-pos.x) + Mathf.PI/2;
		}
	}

	public bool HasLineOfSight() {
		Vector3 playerPos = game.player.transform.position;
		Vector3 pos = transform.position;

		// Because AngleToPlayer already carries +π/2, this vector is perpendicular to the
		// camper–player line. With swivelRadius 20, the side rays run 10 units to either side.
		Vector3 playerDir = new Vector3(Mathf.Cos(AngleToPlayer), Mathf.Sin(AngleToPlayer),0) * swivelRadius*0.5f;
		bool hasVis = true;
		hasVis = hasVis && CheckRay(pos + playerDir, playerPos + playerDir);
		hasVis = hasVis && CheckRay(pos - playerDir, playerPos - playerDir);
		hasVis = hasVis && CheckRay(pos          , playerPos           );
		// All three rays must be clear; any collider on layerMask across one of them blocks sight.
		return hasVis;
	}

	private bool CheckRay(Vector2 from, Vector2 to) {
		if(Physics2D.LinecastNonAlloc(from, to, results, layerMask.value) > 0) {
			return false;
		}
		return true;
	}
	void OnDrawGizmosSelected() {
		// Draws the facing line and the two cone edges at viewAngle ± coneWidthDegrees, out to
		// viewRadius.
		Vector3 startPosition = new Vector3(Mathf.Cos(viewAngle + coneWidthDegrees *Mathf.Deg2Rad)*viewRadius, Mathf.Sin(viewAngle + coneWidthDegrees *Mathf.Deg2Rad)*viewRadius, 0);
		Vector3 endPosition = new Vector3(Mathf.Cos(viewAngle - coneWidthDegrees *Mathf.Deg2Rad)*viewRadius, Mathf.Sin(viewAngle - coneWidthDegrees *Mathf.Deg2Rad)*viewRadius, 0);
		Vector3 facingDir = viewAngle.RadToVector() * viewRadius;
		Gizmos.color = Color.magenta;
		Gizmos.DrawLine(transform.position, transform.position + facingDir);
		Gizmos.color = Color.black;
		Gizmos.DrawLine(transform.position, transform.position+startPosition);
		Gizmos.DrawLine(transform.position, transform.position+endPosition);
	}


	/// <summary>
	/// Runs an OpenDoor action while the camper overlaps it and its target is active; the exit
	/// handler runs it once more if the target is inactive by then.
	/// </summary>
	void OnTriggerStay2D(Collider2D collider){
		if(collider.GetComponent<PlayerAction>() != null){
			PlayerAction pa = collider.GetComponent<PlayerAction>();
			if(pa.type == ActionType.OpenDoor && pa.target.activeSelf) {
				pa.Execute();
			}
		}
	}

	void OnTriggerExit2D (Collider2D collider){
		if(collider.GetComponent<PlayerAction>() != null){
			PlayerAction pa = collider.GetComponent<PlayerAction>();
			if(pa.type == ActionType.OpenDoor && pa.target.activeSelf == false) {
				pa.Execute();
			}
		}
	}
}

public class PatrolState : SKState<Camper> {
	#region State
	/// <summary>
	/// Advances the patrol queue once per state-machine update.
	/// </summary>
	public override void update (float deltaTime) {
		_context.actionQueue.Update();

	}
	#endregion
}


public class ChaseState : SKState<Camper> {
	#region State
	public override void update (float deltaTime) {
	}
	#endregion
}
