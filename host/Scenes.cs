/*
 * Builds every scene in code, as setup callbacks that Engine.Load runs when Application.LoadLevel
 * asks for a name. Register maps "Title", each name in Constants.LEVELS and "Win" to Title, Level
 * and Win. Each setup makes GameObjects with Obj, adds components and fills their fields by hand,
 * through small helpers that each add one kind of piece: Box, Sprite, Text, Prompt, Prop, Wall,
 * Action, Camper and Container. Engine.Load runs a setup and only then wakes the active
 * components, so the wiring here is in place before that waking.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host {
	/// <summary>
	/// What Unity would load from scene files: the Title, one small level layout shared by every name in
	/// Constants.LEVELS, and the Win scene, built from the game's own classes. The world is in screen pixels
	/// (the game camera shows 1024x768 units); the container view sits far east at x 5000.
	/// </summary>
	public static class Scenes {
		/// <summary>
		/// Must run before any LoadLevel, since Application.LoadLevel accepts only names added here
		/// and logs an error for others. Adding a name a second time replaces its setup.
		/// </summary>
		public static void Register() {
			Application.AddLevel("Title", Title);
			// The foreach variable is fresh on each pass, so each lambda keeps its own name. Every
			// level gets the same layout, but with that name in requirements.levelName and in the
			// tutorial test.
			foreach (var level in Constants.LEVELS) Application.AddLevel(level, () => Level(level));
			Application.AddLevel("Win", Win);
		}

		/// <summary>
		/// Positions are local, so under a parent they are offsets from it. For example, the Eggs
		/// item at (-40,100) in the Fridge at (0,0) under LevelContainers at (5000,0) ends up at
		/// world (4960,100). A null parent makes a root object.
		/// </summary>
		static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0) {
			var go = new GameObject(name);
			go.transform.parent = parent;
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		/// <summary>
		/// The layer is set on the whole GameObject, not only on the box, so if one object got two
		/// boxes, the later call would decide its layer.
		/// </summary>
		static BoxCollider2D Box(GameObject go, float width, float height, bool trigger, int layer) {
			var box = go.AddComponent<BoxCollider2D>();
			box.size = new Vector2(width, height);
			box.isTrigger = trigger;
			go.layer = layer;
			return box;
		}

		static T Sprite<T>(GameObject go, string frame) where T : tk2dBaseSprite {
			var sprite = go.AddComponent<T>();
			sprite.SetSprite(frame);
			return sprite;
		}

		static tk2dTextMesh Text(GameObject go, string text) {
			var mesh = go.AddComponent<tk2dTextMesh>();
			mesh.text = text;
			return mesh;
		}

		/// <summary>A sign: a sprite with its text.</summary>
		static GameObject Prompt(string name, Transform parent, string text, float y = 0) {
			var go = Obj(name, parent, 0, y);
			Sprite<tk2dSprite>(go, "prompt");
			Text(go, text);
			return go;
		}

		/// <summary>
		/// Reflection fills every public AudioClip field with a clip named after the field, so the
		/// SoundKit stub prints field names as sounds. Fields of other types are left as they were.
		/// </summary>
		static AudioLibrary Sounds(GameObject go) {
			var library = go.AddComponent<AudioLibrary>();
			foreach (var f in typeof(AudioLibrary).GetFields()) {
				if (f.FieldType == typeof(AudioClip)) f.SetValue(library, new AudioClip { name = f.Name });
			}
			return library;
		}

		static Camera Cam(string name, Transform parent, float x, float y) {
			return Obj(name, parent, x, y, -10).AddComponent<Camera>();
		}

		/// <summary>
		/// The black sprite sits on the fader's own object at the parent's origin, so it moves with
		/// the camera it is put under.
		/// </summary>
		static Fader Fader(Transform parent) {
			var go = Obj("Fader", parent);
			var fader = go.AddComponent<Fader>();
			fader.sprite = Sprite<tk2dSprite>(go, "black");
			return fader;
		}

		/// <summary>
		/// The open and closed markers are siblings of the list under the parent, with closed 700
		/// below open. The paper and its text are children of the list object.
		/// </summary>
		static TODOList List(Transform parent, string text, bool doUpdates) {
			var go = Obj("TODOList", parent);
			var list = go.AddComponent<TODOList>();
			list.doUpdates = doUpdates;
			list.openPos = Obj("ListOpen", parent).transform;
			list.closedPos = Obj("ListClosed", parent, 0, -700).transform;
			list.container = Obj("Paper", go.transform);
			Sprite<tk2dSprite>(list.container, "paper");
			list.textMesh = Text(Obj("List", list.container.transform), text);
			// Both tweens are set in one chained assignment, half a second each.
			list.openTween.duration = list.closeTween.duration = 0.5f;
			return list;
		}

		static void Title() {
			var title = Obj("Title", null);
			var controller = title.AddComponent<TitleSceneController>();
			var manager = Obj("UIManager", null).AddComponent<tk2dUIManager>();
			// The Title's only camera is both the UI manager's camera and the fader's parent.
			var cam = manager.uiCamera = Cam("Camera", null, 0, 0);
			controller.audiolib = Sounds(title);
			controller.fader = Fader(cam.transform);
			// Play: screen (412..612, 254..314)
			var button = Obj("PlayButton", null, 0, -100);
			Box(button, 200, 60, true, Layers.UI_INT);
			Sprite<tk2dSprite>(button, "play_button");
			var item = controller.playbutton = button.AddComponent<tk2dUIItem>();
			item.isHoverEnabled = true;
			// The handler is named by a string, so renaming OnClickPlay on TitleSceneController is
			// not caught when compiling.
			item.clickTarget = title;
			item.clickMethod = "OnClickPlay";
			controller.playText = Text(Obj("PlayText", button.transform), "PLAY");
			var art = Obj("TitleArt", null, 0, 150);
			Sprite<tk2dSprite>(art, "title_anim_0001");
			var animator = art.AddComponent<tk2dUISpriteAnimator>();
			// Four frames at 8 per second make one cycle every 0.5 s.
			animator.frames = new[] { "title_anim_0001", "title_anim_0002", "title_anim_0003", "title_anim_0004" };
			animator.fps = 8;
		}

		static void Win() {
			var win = Obj("Win", null);
			var controller = win.AddComponent<WinSceneController>();
			controller.audioLib = Sounds(win);
			// In the Win scene the list is fixed text with doUpdates off, hung under a camera at
			// the origin.
			controller.todoList = List(Cam("Camera", null, 0, 0).transform, "you got all the food!\ndinner is served", false);
		}

		static void Level(string name) {
			var game = Obj("Game", null);
			var gc = game.AddComponent<GameController>();
			gc.dialog = game.AddComponent<CamperDialog>();
			// Each call appends to a CamperDialog list found by field name; see Lines.
			Lines(gc.dialog, "sawSasquatch", "BIGFOOT!!", "IS THAT A BEAR?");
			Lines(gc.dialog, "sawSaquatchInside", "SOMETHING IS IN THE CABIN!");
			Lines(gc.dialog, "fridgeMessedWith", "WHO RAIDED THE FRIDGE?");
			Lines(gc.dialog, "coolerMessedWith", "THE COOLER WAS LEFT OPEN");
			Lines(gc.dialog, "containerMessedWith", "SOMEONE WAS IN HERE");
			// Its uiCamera is set only when the container view is built, to ContainerCamera rather
			// than UICamera.
			var manager = Obj("UIManager", null).AddComponent<tk2dUIManager>();
			gc.audioLibrary = Sounds(Obj("Audio", null));
			var requirements = gc.levelRequirements = Obj("LevelRequirements", null).AddComponent<LevelRequirements>();
			requirements.levelName = name;
			requirements.description = "fetch the picnic food";
			// Eggs is in the fridge and Sausage in the cooler; the Orange_Juice in the fridge is
			// not required.
			requirements.ingredientsRequired.AddRange(new[] { ItemType.Eggs, ItemType.Sausage });
			// Only the first name in Constants.LEVELS shows the movement tutorial.
			requirements.showMovementTutorial = name == Constants.LEVELS[0];
			Obj("Framerate", null).AddComponent<FramerateSetter>();

			// Screen overlay: fader, sighting bar, shopping list and signs.
			gc.uiCamera = Cam("UICamera", null, 0, 5000);
			// The overlay camera is at (0,5000), well north of the camp (y up to 800) and apart
			// from the container view at x 5000. Every overlay piece below is its child.
			var ui = gc.uiCamera.transform;
			gc.fader = Fader(ui);
			// 350 up puts the bar near the top of a 768-high view, whose edge is 384 from the
			// centre.
			var bar = Obj("SightingBar", ui, 0, 350);
			gc.sightingBar = bar.AddComponent<SightingBar>();
			gc.sightingBar.bar = Sprite<tk2dSlicedSprite>(Obj("Bar", bar.transform), "bar");
			gc.sightingBar.bar.dimensions = new Vector2(200, 16);
			gc.sightingBar.barBG = Sprite<tk2dSlicedSprite>(Obj("BarBG", bar.transform), "bar_bg");
			gc.todoList = List(ui, "", true);
			gc.movementTutorial = Prompt("MovementTutorial", ui, "ARROWS OR WASD TO MOVE, SHIFT TO SNEAK");
			gc.todoTutorial = Prompt("TodoTutorial", ui, "HOLD Q OR SCROLL UP FOR YOUR LIST");
			gc.continueAction = Prompt("ContinueAction", ui, "CLICK TO CONTINUE", -300);
			gc.returnInstructions = Prompt("ReturnInstructions", ui, "GOT IT ALL! HEAD BACK WEST");
			// Only this sign starts hidden; the other signs stay active.
			gc.returnInstructions.SetActive(false);

			// The camp: x -1200..1200, y -800..800.
			var area = Obj("AreaBounds", null);
			area.tag = Tags.AREA_BOUNDS;
			Box(area, 2400, 1600, true, Layers.IGNORE_RAYCAST_INT);
			gc.gameCamera = Cam("GameCamera", null, 0, 0);
			gc.gameCamera.gameObject.AddComponent<FollowCamera>().cam = gc.gameCamera;
			// One Material instance goes to both VignetteAnimator and the game controller, through
			// the chained assignment.
			gc.vignetteMaterial = gc.gameCamera.gameObject.AddComponent<VignetteAnimator>().vignetteMaterial = new Material { name = "Vignette" };

			// The start marker lies inside the Edge trigger, which spans x -1200..-1060. The body
			// itself is placed at -700, outside it.
			gc.playerStartPosition = Obj("PlayerStart", null, -1100, -100).transform;
			var edge = Obj("Edge", null, -1130, 0);
			edge.AddComponent<OutOfBounds>();
			Box(edge, 140, 1600, true, Layers.IGNORE_RAYCAST_INT);
			var body = Obj("Samsquanch", null, -700, -100);
			var player = gc.player = body.AddComponent<Samsquanch>();
			player.gameController = gc;
			// Drag is 8 here, against 1 for campers and 5 for container items.
			body.AddComponent<Rigidbody2D>().drag = 8;
			player.collider = Box(body, 40, 40, false, Layers.PLAYER_INT);
			player.renderer = body.AddComponent<MeshRenderer>();
			player.spriteAnim = Sprite<tk2dSprite>(body, "satch_anim_0001");
			body.AddComponent<DynamicSortableObject>();
			// Sneaking is 800 against 2000 for walking, 40% of the speed.
			player.walkSpeed = 2000;
			player.sneakSpeed = 800;
			player.frontFrameEnd = player.sideFrameEnd = player.backFrameEnd = 9;
			player.animationScaler = 0.002f;
			// Footstep sounds are tied to frames 3 and 7 of the 9-frame walk.
			player.footstepFrames.AddRange(new[] { 3, 7 });
			player.actionText = Text(Obj("ActionText", body.transform, 0, 50), "");
			// The icon is a child of the action text, so it follows the text, 20 to its left.
			player.actionIcon = Sprite<tk2dSprite>(Obj("ActionIcon", player.actionText.transform), "left_click");
			player.actionIconOffsetX = -20;
			// The camera target is its own root object, starting on the body's spot with the body
			// as its target.
			var follow = Obj("CamTarget", null, -700, -100).AddComponent<FollowTarget>();
			follow.target = body.transform;
			player.followTarget = follow.transform;

			// The box spans y -500..-300 at x -20..20, on CamperA's leftward line of sight at y
			// -400.
			Wall("SightWall", 0, -400, 40, 200);
			var cabin = Obj("Cabin", null, 500, 300);
			Box(cabin, 400, 400, true, Layers.BUILDING_INTERIOR_TRIGGER_INT);
			cabin.AddComponent<BuildingExteriorHider>().exterior = Prop("CabinRoof", cabin.transform, 0, 0);
			// The cabin trigger covers x 300..700 and y 100..500, and these walls frame it. The
			// two bottom walls cover x 280..470 and 530..720, leaving a 60-wide gap at x 470..530.
			Wall("CabinWallLeft", 290, 310, 20, 420);
			Wall("CabinWallRight", 710, 310, 20, 420);
			Wall("CabinWallTop", 500, 510, 440, 20);
			Wall("CabinWallBottomLeft", 375, 90, 190, 20);
			Wall("CabinWallBottomRight", 625, 90, 190, 20);
			// The CabinDoor wall fills that gap, and the door action's box (x 440..560, y 20..160)
			// reaches both inside and outside.
			Action("CabinDoorAction", 500, 90, 120, 140, ActionType.OpenDoor, Wall("CabinDoor", 500, 90, 60, 20));
			// The hide spot is 10 above the bush.
			Action("BushAction", -600, 150, 100, 100, ActionType.Hide, Prop("Bush", null, -600, 150)).hideTarget = Obj("HideSpot", null, -600, 160).transform;

			// Patrol scripts and checkcontainer name these nodes and the Fridge and Cooler by
			// GameObject name. A rename here must be matched in the script strings.
			Obj("CamperANode", null, 600, -400).AddComponent<NavNode>();
			Obj("DoorOutside", null, 500, -20).AddComponent<NavNode>();
			Obj("CabinInside", null, 500, 250).AddComponent<NavNode>();
			// A script has one command per line, joined with \n.
			Camper("CamperA", 200, -400, LookDir.Left, "goto CamperANode\nlook up\nwait 1500\nsay nice day for a picnic\ncheckcontainer Cooler\ngoto _start\nlook left\nwait 1000");
			Camper("CamperB", 900, -20, LookDir.Down, "goto DoorOutside\ngoto CabinInside\ncheckcontainer Fridge Eggs\nlook right\nwait 2000\ngoto DoorOutside\ngoto _start\nsay where are my eggs\nwait 8000\nlook down");

			// Containers, far east; each opens in the container view. Fridge (5000,0), Cooler (5000,1500).
			var containers = gc.levelContainers = Obj("LevelContainers", null, 5000, 0);
			containers.tag = Tags.LEVEL_CONTAINERS;
			// Each prop stands in the camp: the fridge at (620,450) inside the cabin and the
			// cooler at (-300,-100). The fridge door swings along x and the cooler's along y.
			var fridge = Container("Fridge", containers.transform, 0, ContainerType.Fridge, Prop("FridgeProp", null, 620, 450), true, ItemType.Eggs, ItemType.Orange_Juice);
			var cooler = Container("Cooler", containers.transform, 1500, ContainerType.Cooler, Prop("CoolerProp", null, -300, -100), false, ItemType.Sausage);
			Action("FridgeAction", 620, 420, 120, 100, ActionType.OpenContainer, fridge);
			Action("CoolerAction", -300, -100, 120, 120, ActionType.OpenContainer, cooler);

			// The container view: its camera, the hand, the sack and the close prompt move to the open container.
			var view = Obj("ContainerSystem", null, 5000, 0);
			var system = gc.containerSystem = view.AddComponent<ContainerSystem>();
			// The chained assignment makes ContainerCamera both the container system's camera and
			// the level UI manager's camera.
			system.cam = manager.uiCamera = Cam("ContainerCamera", view.transform, 0, 0);
			system.dragZ = -5;
			system.closeTween.duration = 0.5f;
			var hand = Obj("Grabber", view.transform);
			var grabber = system.grabber = hand.AddComponent<Grabber>();
			grabber.cam = system.cam;
			grabber.handSprite = Sprite<tk2dSprite>(Obj("Hand", hand.transform), "hand_open");
			grabber.armSprite = Sprite<tk2dSprite>(Obj("Arm", view.transform, 0, -350), "arm");
			grabber.rotationBase = grabber.armSprite.transform;
			// The hand's bounds are 600 by 500 around the view's centre.
			grabber.minPos = Obj("GrabMin", view.transform, -300, -250).transform;
			grabber.maxPos = Obj("GrabMax", view.transform, 300, 250).transform;
			// The sack starts 600 below the view centre, at world (5250,-600), and its open marker
			// is at -200.
			var sackObject = Obj("FoodSack", view.transform, 250, -600);
			sackObject.tag = Tags.FOOD_SACK;
			Box(sackObject, 160, 160, true, Layers.FOOD_SACK_INT);
			var sack = system.foodsack = sackObject.AddComponent<FoodSack>();
			sack.openPos = Obj("SackOpen", view.transform, 250, -200).transform;
			sack.container = Prop("SackBody", sackObject.transform, 0, 0).transform;
			// The mouth target is 20 above the sack's centre.
			sack.targetPos = Obj("SackMouth", sackObject.transform, 0, 20).transform;
			sack.tweenInSettings.duration = sack.tweenOutSettings.duration = 0.3f;
			system.closeCTA = Prompt("CloseCTA", view.transform, "ESC OR RIGHT CLICK TO CLOSE", 330);
			// Made inactive before Engine.Load wakes components, so AwakeActive, which skips
			// objects that are not active in hierarchy, leaves the whole view unwoken until it is
			// activated.
			view.SetActive(false);
		}

		/// <summary>
		/// The field is looked up by name, public or not. A misspelled name gives a null FieldInfo
		/// and throws during loading, and the field must already hold a list. Lines are appended to
		/// any already there.
		/// </summary>
		static void Lines(CamperDialog dialog, string field, params string[] lines) {
			var list = (List<string>)typeof(CamperDialog).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(dialog);
			list.AddRange(lines);
		}

		/// <summary>
		/// The sprite frame is the lower-cased object name; for example, "CabinRoof" uses
		/// "cabinroof".
		/// </summary>
		static GameObject Prop(string name, Transform parent, float x, float y) {
			var go = Obj(name, parent, x, y);
			Sprite<tk2dSprite>(go, name.ToLower());
			go.AddComponent<SortableObject>();
			return go;
		}

		/// <summary>
		/// A solid box on the default layer; no other helper here puts boxes on that layer.
		/// </summary>
		static GameObject Wall(string name, float x, float y, float width, float height) {
			var go = Prop(name, null, x, y);
			Box(go, width, height, false, Layers.DEFAULT_INT);
			return go;
		}

		/// <summary>
		/// A trigger on the action-area layer whose target is the object acted on, such as the door
		/// wall or a container.
		/// </summary>
		static PlayerAction Action(string name, float x, float y, float width, float height, ActionType type, GameObject target) {
			var go = Obj(name, null, x, y);
			Box(go, width, height, true, Layers.PLAYER_ACTION_AREA_INT);
			var action = go.AddComponent<PlayerAction>();
			action.type = type;
			action.target = target;
			return action;
		}

		static void Camper(string name, float x, float y, LookDir dir, string script) {
			var go = Obj(name, null, x, y);
			go.AddComponent<Rigidbody2D>().drag = 1;
			Box(go, 40, 40, false, Layers.ENEMY_INT);
			var camper = go.AddComponent<Camper>();
			camper.spriteAnim = Sprite<tk2dSprite>(go, "camper_anim_0001");
			go.AddComponent<DynamicSortableObject>();
			camper.viewDir = dir;
			camper.viewRadius = 250;
			camper.sightingResetSpeed = 10;
			// The mask holds only the default layer, where Wall puts its boxes.
			camper.layerMask = 1 << Layers.DEFAULT_INT;
			camper.patrolActionsStr = script;
			camper.frontFrameEnd = camper.sideFrameEnd = camper.backFrameEnd = 9;
			camper.animationScaler = 0.002f;
			camper.distanceSightingCurve = new AnimationCurve(new Keyframe(0, 10), new Keyframe(1, 100));
			camper.angleSightingCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 2));
			var bubble = Obj("Bubble", go.transform, 0, 60);
			camper.chatBubble = bubble.AddComponent<ChatBubble>();
			camper.chatBubble.sprite = Sprite<tk2dSlicedSprite>(bubble, "bubble");
			// The text object's name carries the camper's name, such as "CamperASays", so each
			// camper's is distinct.
			camper.chatBubble.textfield = Text(Obj(name + "Says", bubble.transform), "");
			camper.chatBubble.charWidthAdd = 20;
			camper.chatBubble.textLineHeight = 18;
			var meter = Obj("Meter", go.transform, 0, 40);
			camper.visionMeter = meter.AddComponent<CamperVisionMeter>();
			camper.visionMeter.bg = Sprite<tk2dSprite>(meter, "meter_bg");
			camper.visionMeter.filler = Sprite<tk2dClippedSprite>(Obj("Fill", meter.transform), "meter_fill");
			camper.visionCone = Sprite<tk2dSprite>(Obj("ViewCone", go.transform), "vision_cone");
		}

		/// <summary>
		/// A container seen from the front: its items in a row at y 100, the door panel hinged on the far side and
		/// a handle to drag it open, leftward (xAxis) or upward. An open door is drawn behind the items.
		/// </summary>
		static GameObject Container(string name, Transform parent, float y, ContainerType type, GameObject prop, bool xAxis, params ItemType[] items) {
			var go = Obj(name, parent, 0, y);
			var data = go.AddComponent<ContainerData>();
			data.type = type;
			data.worldObject = prop.transform;
			data.verticalPlay = data.horizontalPlay = 20;
			var inside = Obj(name + "Inside", go.transform);
			inside.tag = Tags.INSIDE_CONTAINER;
			// The inside box is 300 by 400 on the behind layer. The items, door and handle all use
			// the front layer.
			Box(inside, 300, 400, true, Layers.CONTAINER_BEHIND_INT);
			for (int i = 0; i < items.Length; i++) {
				// Items go in a row 100 apart starting at x -40; for example, the fridge has Eggs
				// at -40 and Orange_Juice at 60. Each object is named after its ItemType, with the
				// lower-cased name as its frame. Depth is z -1 for items, -2 for the door and -3
				// for the handle.
				var item = Obj(items[i].ToString(), go.transform, -40 + 100 * i, 100, -1);
				Sprite<tk2dSprite>(item, item.name.ToLower());
				Box(item, 60, 60, false, Layers.CONTAINER_FRONT_INT);
				item.AddComponent<Rigidbody2D>().drag = 5;
				item.AddComponent<tk2dUIItem>();
				item.AddComponent<ContainerItem>().itemType = items[i];
			}
			// The panel sits on its far edge (x 150, or y 150), and its box is offset back by 150,
			// so the box covers -150..150 while the pivot stays at the hinge.
			var panel = data.door = Obj(name + "Door", go.transform, xAxis ? 150 : 0, xAxis ? 0 : 150, -2);
			Sprite<tk2dSprite>(panel, "door");
			Box(panel, 300, 300, true, Layers.CONTAINER_FRONT_INT).offset = xAxis ? new Vector2(-150, 0) : new Vector2(0, -150);
			panel.AddComponent<tk2dUIItem>();
			// The handle is on the near side, at x -120 or y -100, and is longer along the axis it
			// is not dragged on.
			var handle = Obj(name + "Handle", go.transform, xAxis ? -120 : 0, xAxis ? 0 : -100, -3);
			Box(handle, xAxis ? 60 : 120, xAxis ? 120 : 60, true, Layers.CONTAINER_FRONT_INT);
			handle.AddComponent<tk2dUIItem>();
			var opener = data.doorOpener = handle.AddComponent<DoorOpener>();
			opener.scaleTarget = panel.transform;
			opener.Xaxis = xAxis;
			// Only the swing axis is squeezed to 0.15; the other axis stays at 1.
			opener.targetOpenScale = xAxis ? new Vector3(0.15f, 1, 1) : new Vector3(1, 0.15f, 1);
			opener.openDoorZ = 0.5f;
			opener.tweenSettings.duration = 0.3f;
			// When open, the door goes to x -320, past the near edge at -150, or to y 100 for an
			// upward door.
			opener.doorSlideOpenPosition = Obj(name + "DoorOpen", go.transform, xAxis ? -320 : 0, xAxis ? 0 : 100).transform;
			return go;
		}
	}
}
