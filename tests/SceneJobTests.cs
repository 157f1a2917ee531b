/*
 * Plays the game's scenes through Session: Start loads a scene and runs a script of typed
 * commands, and Play runs more of them. Both return what the game printed, and the asserts search
 * that output for music, sound, text, load and log lines and for state lines such as action=,
 * container=, list= and items=. Commands are wait with an optional frame count, mouse with a
 * screen point, down and up with a key or mouse button, and scroll with a wheel step. The route
 * constants chain commands into walks through the first level, so each test can start where it
 * needs to.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Session;

namespace Tests {
	/// <summary>Each plays the host's scenes with typed commands and checks what the game did.</summary>
	public class SceneJobTests {
		[Fact]
		public void TitleFadesInDimsPlayOnHoverAndLoadsTheFirstLevelASecondAfterTheClick() {
			// Five frames in, the fader is mid-fade, and the pointer then rests on the play button
			// at screen (512, 284).
			string output = Start("Title", "wait 5\nmouse 512 284\nwait");
			var fader = Find<Fader>("Fader");
			Assert.Contains("music titleMusic", output);
			Assert.InRange(fader.sprite.Alpha, 0.01f, 0.99f);
			var text = Find<tk2dTextMesh>("PlayText");
			// Hovering dims the play text to 0.5. Moving away returns it to 0.7, and by then the
			// fader has finished and turned itself off.
			Assert.Equal(0.5f, text.ColorAlpha);
			Play("mouse 100 100\nwait 60");
			Assert.Equal(0.7f, text.ColorAlpha);
			Assert.False(fader.gameObject.activeSelf);
			// A full click plays uiClick, disables the button and brings the fader back.
			output = Play("mouse 512 284\nwait\ndown Mouse0\nwait\nup Mouse0\nwait 2");
			Assert.Contains("sound uiClick", output);
			Assert.False(Find<tk2dUIItem>("PlayButton").enabled);
			Assert.True(fader.gameObject.activeSelf);
			Assert.InRange(fader.sprite.Alpha, 0.01f, 0.99f);
			// There is no load within 58 frames of the release and one within the next 4, about a
			// second later. The game music starts right after the load.
			Assert.DoesNotContain("load", Play("wait 56"));
			Assert.Matches(@"load SingleTent\r?\nmusic gameMusic", Play("wait 4"));
		}

		[Fact]
		public void LevelStartWalksThePlayerInThenFollowsItAndHoldsTheListUntilClicked() {
			// For the first second the player walks in on its own: input is off, it is still left
			// of −800, and the camera follows nothing.
			string output = Start("SingleTent", "wait 60");
			var follow = Game.gameCamera.GetComponent<FollowCamera>();
			Assert.Contains("music gameMusic", output);
			Assert.True(Game.fader.gameObject.activeSelf);
			Assert.True(Player.inputDisabled);
			Assert.InRange(Player.transform.position.x, -1050f, -800f);
			Assert.Null(follow.target);
			// Two seconds later the camera follows the player's followTarget, and the list slides
			// out with its click prompt.
			output = Play("wait 120");
			Assert.Same(Player.followTarget, follow.target);
			Assert.Contains("sound paperOut", output);
			Assert.Contains("text List: fetCh the piCniC food / ax eggZ / ax sAssidges", output);
			Assert.Contains("text ContinueAction: CLICK TO CONTINUE", output);
			// Five seconds on, the list is still open and input is still off until the list is
			// dismissed.
			Assert.Contains("list=open", Play("wait 300"));
			Assert.True(Player.inputDisabled);
			// A click puts the list away with paperIn and gives back control.
			output = Play("down Mouse0\nwait\nup Mouse0\nwait");
			Assert.Contains("sound paperIn", output);
			Assert.False(Game.todoList.isOpen);
			Assert.False(Player.inputDisabled);
		}

		[Fact]
		public void FirstLevelShowsTheMovementTutorialUntilAMoveThenTheListTutorialUntilTheListOpens() {
			// Two seconds after Intro, the movement hint shows and the list hint is not yet
			// active.
			string output = Start("SingleTent", Intro + "wait 120");
			Assert.Contains("text MovementTutorial: ARROWS OR WASD TO MOVE, SHIFT TO SNEAK", output);
			Assert.False(Game.todoTutorial.activeSelf);
			// A short move fades the movement hint to nothing within 80 frames, and the list hint
			// shows only about a second after that.
			output = Play("down D\nwait 10\nup D\nwait 70");
			Assert.Equal(0f, Game.movementTutorial.GetComponent<tk2dSprite>().Alpha);
			Assert.DoesNotContain("TodoTutorial", output);
			output = Play("wait 60");
			Assert.Contains("text TodoTutorial: HOLD Q OR SCROLL UP FOR YOUR LIST", output);
			// Holding Q to open the list fades the list hint out.
			Play("wait 100\ndown Q\nwait 70");
			Assert.Equal(0f, Game.todoTutorial.GetComponent<tk2dTextMesh>().Alpha);

			// The second level shows neither hint, and its movement hint is inactive.
			output = Start(Constants.LEVELS[1], Intro + "wait 120");
			Assert.DoesNotContain("Tutorial", output);
			Assert.False(Game.movementTutorial.activeSelf);
		}

		[Fact]
		public void KeysAndTheRightButtonWalkOrSneakTheFramesAndStepsFollowAndRRestarts() {
			Start("SingleTent", Intro);
			float x = Player.transform.position.x;
			// A second of D walks 200 to 350 units right, unflipped, with both footstep sounds in
			// either order.
			string output = Play("down D\nwait 60\nup D\nwait 30");
			float walked = Player.transform.position.x - x;
			Assert.InRange(walked, 200f, 350f);
			Assert.False(Player.spriteAnim.FlipX);
			Assert.Matches("sound footstepA(.|\n)*sound footstepB|sound footstepB(.|\n)*sound footstepA", output);
			x = Player.transform.position.x;
			// Shift slows the same second to between a fifth and three fifths of that distance.
			Play("down LeftShift\ndown D\nwait 60\nup D\nup LeftShift\nwait 30");
			Assert.InRange(Player.transform.position.x - x, 0.2f * walked, 0.6f * walked);
			// Walking left flips the sprite and turns the player left while the walk frames play.
			// After a second of standing, the frame is satch_anim_0001.
			Play("down A\nwait 10");
			Assert.True(Player.spriteAnim.FlipX);
			Assert.Equal(LookDir.Left, Player.lookDir);
			Assert.StartsWith("satch_anim_000", Player.spriteAnim.spriteName);
			Play("up A\nwait 60");
			Assert.Equal("satch_anim_0001", Player.spriteAnim.spriteName);

			// Holding the right button walks toward the pointer, and a point 300 pixels right of
			// the player's screen point gives about the key walk speed.
			var screen = Game.gameCamera.WorldToScreenPoint(Player.transform.position);
			x = Player.transform.position.x;
			Play($"mouse {screen.x + 300} {screen.y}\ndown Mouse1\nwait 60\nup Mouse1\nwait 30");
			Assert.InRange(Player.transform.position.x - x, 0.8f * walked, 1.2f * walked);
			screen = Game.gameCamera.WorldToScreenPoint(Player.transform.position);
			x = Player.transform.position.x;
			// A point 80 across and 60 up gives far less x progress in the same time.
			Play($"mouse {screen.x + 80} {screen.y + 60}\ndown Mouse1\nwait 60\nup Mouse1\nwait 30");
			Assert.InRange(Player.transform.position.x - x, 0.1f * walked, 0.6f * walked);
			// R reloads the level, which starts again with input off.
			Assert.Contains("load SingleTent", Play("down R\nwait\nup R\nwait"));
			Assert.True(Player.inputDisabled);
		}

		[Fact]
		public void QOrScrollOpensTheListWithCountsAndReleaseScrollAContainerOrThreeSecondsCloseIt() {
			Start("SingleTent", Intro);
			// The list opened with Q shows held counts, all zero here.
			string output = Play("down Q\nwait 20");
			Assert.True(Game.todoList.isOpen);
			Assert.Contains("text List: fetCh the piCniC food / 0za eggZ / 0za sAssidges", output);
			// Holding Q keeps the list open past the three-second limit, and only the release
			// closes it.
			Play("wait 200");
			Assert.True(Game.todoList.isOpen);
			Assert.Contains("sound paperIn", Play("up Q\nwait"));
			Assert.False(Game.todoList.isOpen);
			// Scrolling up opens the list and scrolling down closes it.
			Play("scroll 1\nwait 20");
			Assert.True(Game.todoList.isOpen);
			Play("scroll -1\nwait");
			Assert.False(Game.todoList.isOpen);
			// Opened by scroll, the list is still open after 171 frames and shut after 191, about
			// three seconds.
			Play("scroll 1\nwait 170");
			Assert.True(Game.todoList.isOpen);
			Play("wait 20");
			Assert.False(Game.todoList.isOpen);
			// At the cooler, opening the container also closes the list.
			Play("down D\nwait 62\nup D\nwait 30\nscroll 1\nwait 10");
			Assert.True(Game.todoList.isOpen);
			Assert.Contains("container=Cooler", Play("down E\nwait\nup E\nwait"));
			Assert.False(Game.todoList.isOpen);
		}

		[Fact]
		public void EnteringAnActionAreaShowsItsLabelAndClickAndItsKeyOrClickDoesTheNewestAction() {
			// Walking up puts the player in a hide spot's area, whose label shows with the
			// left-click icon.
			string output = Start("SingleTent", Intro + "down W\nwait 50\nup W\nwait 30");
			Assert.Contains("text ActionText: HIDE", output);
			Assert.Equal("left_click", Player.actionIcon.spriteName);
			// E hides, and the newest action is now STOP HIDING, shown with the right-click icon.
			Assert.Contains("action=STOP HIDING", Play("down E\nwait\nup E\nwait"));
			Assert.Equal("right_click", Player.actionIcon.spriteName);
			// A left click now does nothing, while a right click stops hiding, making HIDE the
			// action again.
			Assert.DoesNotContain("sound unhide", Play("down Mouse0\nwait\nup Mouse0\nwait"));
			Assert.Contains("action=HIDE", Play("down Mouse1\nwait\nup Mouse1\nwait"));
			// Leaving the area sets the action to -, and the label and icon are hidden.
			output = Play("down S\nwait 50\nup S\nwait 30");
			Assert.Contains("action=-", output);
			Assert.False(Player.actionText.gameObject.activeSelf);
			Assert.False(Player.actionIcon.gameObject.activeInHierarchy);
			// At the cooler, Space opens it like E. After Z and 40 frames the view is shut, and a
			// left click opens it again.
			output = Play("down D\nwait 62\nup D\nwait 30");
			Assert.Contains("text ActionText: RUMMAGE", output);
			Assert.Contains("container=Cooler", Play("down Space\nwait\nup Space\nwait"));
			Play("down Z\nwait\nup Z\nwait 40");
			Assert.False(Game.containerSystem.IsOpen);
			Assert.Contains("container=Cooler", Play("down Mouse0\nwait\nup Mouse0\nwait"));
		}

		/// <summary>From the intro's end along y -100 to (500, 60), below the cabin door.</summary>
		const string CabinDoorRoute = "down D\nwait 262\nup D\nwait 30\ndown W\nwait 40\nup W\nwait 20\n";
		/// <summary>To the cabin door after CamperB has left the cabin, at about t 20.</summary>
		const string ToTheCabinDoor = Intro + "wait 600\n" + CabinDoorRoute;

		[Fact]
		public void DoorsOpenAndCloseForThePlayerAndTheCampersPushOutWhoeverIsInTheWayAndBlockWhenShut() {
			// GameObject.Find gives null while the door is open, as a camper goes out, and
			// closeDoor follows within two seconds.
			string output = Start("SingleTent", Intro + "wait 90");
			var door = GameObject.Find("CabinDoor");
			Assert.Null(door);
			Assert.Contains("sound openDoor", output);
			Assert.Contains("sound closeDoor", Play("wait 120"));
			door = GameObject.Find("CabinDoor");
			// CamperB is above y 180 once the door has shut.
			Assert.True(Camper("CamperB").transform.position.y > 180);
			// The route to the door gives OPEN, with the player at y 60 below the door.
			output = Play("wait 390\n" + CabinDoorRoute);
			Assert.Contains("action=OPEN", output);
			Assert.Equal(60f, Player.transform.position.y, 1);
			// E opens the door, turns its object off and changes the label to CLOSE.
			output = Play("down E\nwait\nup E\nwait");
			Assert.Contains("sound openDoor", output);
			Assert.Contains("action=CLOSE", output);
			Assert.False(door.activeSelf);
			// A short step up puts the player in the doorway.
			Play("down W\nwait 5\nup W\nwait");
			Assert.InRange(Player.transform.position.y, 61f, 119f);
			// Closing the door while the player is in the doorway pushes the player back out to y
			// 60.
			Assert.Contains("sound closeDoor", Play("down E\nwait\nup E\nwait"));
			Assert.True(door.activeSelf);
			Assert.Equal(60f, Player.transform.position.y, 1);
		}

		[Fact]
		public void HidingPutsThePlayerInTheSpotHiddenAndStillAndStopHidingPutsItBack() {
			Start("SingleTent", Intro + "down W\nwait 50\nup W\nwait 30");
			var before = Player.transform.position;
			// Hiding makes the player invisible, turns off its renderer and collider, and moves it
			// to the spot at (−600, 160).
			Assert.Contains("sound hide", Play("down E\nwait\nup E\nwait"));
			Assert.True(Player.invisible);
			Assert.False(Player.renderer.enabled);
			Assert.False(Player.collider.enabled);
			Assert.True(Vector2.Distance(new Vector2(-600, 160), Player.transform.position) < 1);
			// Movement keys do nothing while the player is hidden.
			Play("down D\nwait 30\nup D\nwait");
			Assert.True(Vector2.Distance(new Vector2(-600, 160), Player.transform.position) < 1);
			// A right click unhides the player at the point it hid from, and movement works again.
			Assert.Contains("sound unhide", Play("down Mouse1\nwait\nup Mouse1\nwait"));
			Assert.True(Vector2.Distance(before, Player.transform.position) < 1);
			Assert.False(Player.invisible);
			Assert.True(Player.renderer.enabled && Player.collider.enabled);
			Play("down D\nwait 30\nup D\nwait");
			Assert.True(Player.transform.position.x > before.x + 50);
		}

		/// <summary>From the intro's end to the cooler's RUMMAGE area, at (-335, -100).</summary>
		const string ToTheCooler = Intro + "down D\nwait 62\nup D\nwait 30\n";

		[Fact]
		public void RummagingOpensTheContainerViewWhichPansWithTheHandAndEachWayOfClosingShutsIt() {
			Start("SingleTent", ToTheCooler);
			var system = Game.containerSystem;
			var cam = system.cam.transform;
			// Right after E, the container camera is above 1590, and it lowers into view over the
			// next second.
			string output = Play("down E\nwait\nup E\nwait");
			Assert.True(cam.position.y > 1590);
			// With the pointer near the screen's bottom, the view pans down to about 1480.
			output += Play("mouse 512 50\nwait 60");
			Assert.Contains("sound openContainer", output);
			Assert.Contains("container=Cooler", output);
			Assert.Contains("text CloseCTA: ESC OR RIGHT CLICK TO CLOSE", output);
			Assert.InRange(cam.position.y, 1479f, 1482f);
			// With the pointer near the top, the hand goes to y 1750 and the view pans up to about
			// 1500, only some 20 units.
			Play("mouse 512 760\nwait 60");
			Assert.Equal(1750f, system.grabber.transform.position.y, 1);
			Assert.InRange(cam.position.y, 1498f, 1501f);
			float y = cam.position.y;
			// Escape closes the view. The log reports the cooler as messed with but its lid shut,
			// the view lifts 100 units away, and the system and the container are turned off.
			output = Play("down Escape\nwait\nup Escape\nwait 40");
			Assert.Contains("sound closeContainer", output);
			Assert.Contains("log: container messedwith=True  doorOpen=False", output);
			Assert.True(system.lastContainer.messedWith);
			Assert.Equal(y + 100, cam.position.y, 0);
			Assert.False(system.IsDoingStuff || system.lastContainer.gameObject.activeSelf);
			Assert.False(system.gameObject.activeInHierarchy);
			// A right click, E and D each close a reopened container too.
			foreach (string close in new[] { "down Mouse1\nwait\nup Mouse1", "down E\nwait\nup E", "down D\nwait\nup D" }) {
				Play("down E\nwait\nup E\nwait 30");
				Assert.True(system.IsOpen && system.gameObject.activeInHierarchy);
				Assert.Contains("sound closeContainer", Play(close + "\nwait 40"));
				Assert.False(system.IsDoingStuff);
			}
		}

		[Fact]
		public void TheHandDragsALidOpenPastThePivotOrShutBeforeItAndAFlingDecidesInstead() {
			// (502, 294) is on the cooler's handle once the view has settled.
			Start("SingleTent", ToTheCooler + "down E\nwait\nup E\nmouse 502 294\nwait 40");
			var lid = Find<DoorOpener>("CoolerHandle");
			// A slow 36-pixel drag falls short of the pivot, so the lid shuts with its scale at
			// one.
			Play("down Mouse0\nwait 2\nmouse 502 330\nwait 20\nup Mouse0\nwait 30");
			Assert.Equal(0f, lid.openValue);
			Assert.Equal(Vector3.one, lid.scaleTarget.localScale);
			// A 60-pixel drag released two frames later passes the pivot and opens the lid, with
			// its scale target 0.15 high and moved to z 0.5.
			Play("mouse 502 294\nwait 20\ndown Mouse0\nwait 2\nmouse 502 354\nwait 2\nup Mouse0\nwait 30");
			Assert.Equal(1f, lid.openValue);
			Assert.Equal(0.15f, lid.scaleTarget.localScale.y, 4);
			Assert.Equal(0.5f, lid.scaleTarget.localPosition.z);
			// Dragged far open and then flicked back 60 pixels just before release, the lid is
			// shut by the fling.
			Play("mouse 502 294\nwait 20\ndown Mouse0\nwait 2\nmouse 502 520\nwait 20\nmouse 502 460\nwait 2\nup Mouse0\nwait 30");
			Assert.Equal(0f, lid.openValue);
			// The same far drag released without a flick stays open, and closing the view reports
			// the lid open.
			Play("mouse 502 294\nwait 20\ndown Mouse0\nwait 2\nmouse 502 520\nwait 20\nup Mouse0\nwait 30");
			Assert.Equal(1f, lid.openValue);
			Assert.Contains("doorOpen=True", Play("down Escape\nwait\nup Escape\nwait"));
		}

		/// <summary>At the cooler: opens it and drags its lid fully open.</summary>
		const string OpenTheCooler = ToTheCooler + "down E\nwait\nup E\nmouse 502 294\nwait 40\ndown Mouse0\nwait 2\nmouse 502 520\nwait 20\nup Mouse0\nwait 30\n";

		[Fact]
		public void TheHandGrabsFoodThrowsItWhereverItIsLetGoAndOverTheSackThePlayerGetsIt() {
			Start("SingleTent", OpenTheCooler);
			var sausage = Find<ContainerItem>("Sausage");
			var sack = Game.containerSystem.foodsack.transform;
			// Grabbing the sausage raises the sack to local (250, −200), and the item rides with
			// the hand.
			string output = Play("mouse 463 490\nwait 30\ndown Mouse0\nwait 2\nmouse 400 380\nwait 30");
			Assert.Contains("sound grabItem", output);
			Assert.Equal(new Vector3(250, -200, 0), sack.localPosition);
			Assert.True(Vector2.Distance(Game.containerSystem.grabber.transform.position, sausage.transform.position) < 1);
			// A 60-pixel move left in the frame before release throws the sausage left within the
			// cap of 10.
			output = Play("mouse 340 380\nwait\nup Mouse0\nwait");
			Assert.Contains("sound releaseItem", output);
			Assert.InRange(sausage.GetComponent<Rigidbody2D>().velocity.x, -10f, -5f);
			// With nothing held, the sack sinks back and the player has no items.
			Play("wait 30");
			Assert.Equal(new Vector3(250, -600, 0), sack.localPosition);
			Assert.Empty(Player.items);
			// The sausage is picked up where it landed, through its screen point, and dropped on
			// the sack at (744, 202). The result is itemInSack, the item counted, its collider off
			// and the sack lowered again.
			var screen = Game.containerSystem.cam.WorldToScreenPoint(sausage.transform.position);
			output = Play($"mouse {screen.x} {screen.y}\nwait 20\ndown Mouse0\nwait 2\nmouse 744 202\nwait 40\nup Mouse0\nwait 80");
			Assert.Contains("sound itemInSack", output);
			Assert.Contains("items=[Sausage]", output);
			Assert.False(sausage.GetComponent<Collider2D>().enabled);
			Assert.Equal(new Vector3(250, -600, 0), sack.localPosition);
		}

		/// <summary>With the pointer on an item in an open container: drags it into the sack and closes the container.</summary>
		const string IntoTheSack = "wait 30\ndown Mouse0\nwait 2\nmouse 744 202\nwait 40\nup Mouse0\nwait 80\ndown Escape\nwait\nup Escape\n";

		/// <summary>The sausage from the cooler, then the cabin once CamperB has left it, the eggs from the fridge, and out to (500, -100).</summary>
		const string FetchEverything = OpenTheCooler + "mouse 463 490\n" + IntoTheSack + "wait 200\ndown D\nwait 200\nup D\nwait 30\ndown W\nwait 40\nup W\nwait 20\n"
			+ "down E\nwait\nup E\nwait 20\ndown W\nwait 60\nup W\nwait 10\ndown D\nwait 30\nup D\nwait 10\ndown W\nwait 30\nup W\nwait 30\n"
			+ "down E\nwait\nup E\nmouse 386 394\nwait 40\ndown Mouse0\nwait 2\nmouse 212 394\nwait 20\nup Mouse0\nwait 30\nmouse 463 490\n" + IntoTheSack
			+ "wait 30\ndown A\nwait 31\nup A\nwait 10\ndown S\nwait 120\nup S\nwait 10\n";

		[Fact]
		public void TheEdgeTurnsThePlayerBackUntilItHasTheFoodThenItWalksOutAndTheNextSceneLoads() {
			// Walking west into the edge before having the food turns the player back east and
			// shows the list, which must be dismissed.
			string output = Start("SingleTent", Intro + "down A\nwait 130\nup A\nwait 2");
			Assert.Contains("log: Leaving area !!", output);
			float x = Player.transform.position.x;
			output = Play("wait 60");
			Assert.True(Player.transform.position.x > x);
			Assert.Contains("text List: fetCh the piCniC food / 0za eggZ / 0za sAssidges", output);
			Assert.True(Game.todoList.mustBeDismissed);

			// In the last level the fetch route gets both items. Walking back west plays CamperB's
			// line, fades and clears the music, and loads Win, which leaves the level index at 5.
			output = Start(Constants.LEVELS[4], FetchEverything);
			Assert.Contains("text ReturnInstructions: GOT IT ALL! HEAD BACK WEST", output);
			Assert.Contains("items=[Sausage,Eggs]", output);
			output = Play("down A\nwait 370\nup A\nwait 10");
			Assert.Contains("log: collected all ingredients", output);
			Assert.Contains("text CamperBSays: WHO RAIDED THE FRIDGE?", output);
			Assert.Contains("music fades", output);
			Assert.Null(SoundKit.instance.backgroundSound);
			Assert.Contains("load Win", Play("wait 80"));
			Assert.Equal(5, GameModel.Instance.CurrentLevelIndex);
		}

		[Fact]
		public void ASecondIntoTheWinSceneTheListSlidesOpenWithTheWinText() {
			// Nothing sounds for 55 frames, and by 100 frames the list has slid out with the win
			// text and sits at openPos.
			Assert.DoesNotContain("sound", Start("Win", "wait 55"));
			var list = Find<TODOList>("TODOList");
			Assert.False(list.container.activeSelf);
			string output = Play("wait 45");
			Assert.Contains("sound paperOut", output);
			Assert.Contains("text List: you got all the food! / dinner is served", output);
			Assert.Equal(list.openPos.localPosition, list.transform.localPosition);
		}

		[Fact]
		public void CampersLoopTheirScriptsWalkingSpeakingWaitingLookingAndCheckingContainers() {
			Start("SingleTent", "wait 120");
			var a = Camper("CamperA");
			// Two seconds in, CamperA walks right with a walk frame and its vision cone turned 90
			// degrees, and facing up the cone turns to 180.
			Assert.Equal(LookDir.Right, a.viewDir);
			Assert.Matches("camper_a_anim_000[2-9]", a.spriteAnim.spriteName);
			Assert.Equal(90f, a.visionCone.transform.localRotation.eulerAngles.z, 1);
			Play("wait 240");
			Assert.Equal(new Vector2(600, -400), (Vector2)a.transform.position);
			Assert.Equal(LookDir.Up, a.viewDir);
			Assert.Equal(180f, a.visionCone.transform.localRotation.eulerAngles.z, 1);
			Assert.Contains("text CamperASays: NICE DAY FOR A PICNIC", Play("wait 60"));
			// The bubble is sized from the stub text mesh's estimate: 21 characters × 10 + 20 wide
			// and one 17-unit line + 30 high.
			Assert.Equal(new Vector2(21 * 10 + 20, 47), a.chatBubble.sprite.dimensions);
			// The script returns to (200, −400) facing left, then loops to its first walk and says
			// its line again, while CamperB says its own.
			Play("wait 330");
			Assert.False(a.chatBubble.gameObject.activeSelf);
			Assert.Equal(new Vector2(200, -400), (Vector2)a.transform.position);
			Assert.Equal(LookDir.Left, a.viewDir);
			Play("wait 390");
			Assert.Equal(new Vector2(600, -400), (Vector2)a.transform.position);
			string output = Play("wait 60");
			Assert.Contains("text CamperASays: NICE DAY FOR A PICNIC", output);
			Assert.Contains("text CamperBSays: WHERE ARE MY EGGS", output);
		}

		[Fact]
		public void ACamperCheckingAContainerThePlayerMessedWithSaysSoOnceAndShutsIt() {
			// The player opens the cooler and its lid, then closes the view without taking
			// anything, leaving the cooler messed with and open.
			Start("SingleTent", ToTheCooler + "wait 60\ndown E\nwait\nup E\nmouse 502 294\nwait 40\ndown Mouse0\nwait 2\nmouse 502 520\nwait 20\nup Mouse0\nwait 30\ndown Escape\nwait\nup Escape\nwait 30");
			var cooler = Game.containerSystem.containers.Find(c => c.name == "Cooler");
			var a = Camper("CamperA");
			Assert.True(cooler.messedWith && cooler.doorOpen);
			Assert.Empty(a.containersChecked);
			// Within 11 seconds CamperA checks the cooler, says the left-open line once, records
			// the cooler and shuts the lid. The next 13 seconds bring no repeat.
			string output = Play("wait 660");
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "text CamperASays: THE COOLER WAS LEFT OPEN"));
			Assert.Equal(new[] { cooler }, a.containersChecked);
			Assert.Equal(0f, cooler.doorOpener.openValue);
			Assert.DoesNotContain("LEFT OPEN", Play("wait 780"));
		}

		[Fact]
		public void ACamperThatSeesThePlayerLongEnoughEndsTheGameTheOthersFreezeAndTheLevelRestarts() {
			// The walk leaves the player in CamperA's view for about a second, raising its
			// sighting partway.
			Start("SingleTent", Intro + "down D\nwait 172\nup D\nwait 20\ndown S\nwait 75\nup S\nwait 60");
			Camper a = Camper("CamperA"), b = Camper("CamperB");
			Assert.InRange(a.sighting, 10f, 90f);
			Assert.Equal(a.sighting / 100, a.visionMeter.value);
			var patrol = b.actionQueue.currentAction;
			// Game over follows within 90 frames: the lose sound, one of two lines, input off,
			// CamperA's meter full and CamperB turned toward the player.
			string output = Play("wait 90");
			Assert.Contains("log: GAMEOVERED Game (CamperDialog)  CamperA (Camper)", output);
			Assert.Contains("sound lose", output);
			Assert.Matches(@"text CamperASays: (BIGFOOT!!|IS THAT A BEAR\?)", output);
			Assert.True(Player.inputDisabled);
			Assert.Equal(1f, a.visionMeter.filler.ClipRect.height);
			Assert.Equal(Camper.DirFromVector(Player.transform.position - b.transform.position), b.viewDir);
			// CamperB's patrol stays frozen on the same action, and the level reloads 3 to 4
			// seconds later with the fader on.
			Assert.DoesNotContain("load", Play("wait 180"));
			Assert.Same(patrol, b.actionQueue.currentAction);
			Assert.True(Game.fader.gameObject.activeSelf);
			Assert.Contains("load SingleTent", Play("wait 60"));
		}

		[Fact]
		public void BumpingACamperTurnsItToThePlayerAndAfterASecondItSpeaksWhileThePlayersBarJumpsFlashesAndDrains() {
			// The route ends with the player walking into CamperA, which turns left to face it.
			string output = Start("SingleTent", Intro + "wait 450\ndown D\nwait 255\nup D\nwait 10\ndown S\nwait 75\nup S\nwait 20\ndown D\nwait 40\nup D");
			var a = Camper("CamperA");
			Assert.Contains("log: LOOK AT DIR Left", output);
			Assert.Equal(LookDir.Left, a.viewDir);
			// The player's sighting jumps almost to 100, the bar's value matches it, and the bar's
			// width is that fraction of 200.
			Assert.InRange(Player.sighting, 99f, 100f);
			Assert.Equal(Player.sighting / 100, Game.sightingBar.value);
			Assert.InRange(Game.sightingBar.bar.dimensions.x, 198f, 200f);
			// Over the next 20 frames the bar's background flashes, its red dropping below 0.9.
			float darkest = 1;
			for (int i = 0; i < 20; i++) {
				Play("wait");
				darkest = Mathf.Min(darkest, Game.sightingBar.barBG.color.r);
			}
			Assert.True(darkest < 0.9f);
			Assert.DoesNotContain("WUT WUZ THAT", output);
			// The camper speaks only a second or so after the bump.
			Assert.Contains("text CamperASays: WUT WUZ THAT", Play("down S\nwait 60\nup S"));
			// The player's sighting then drains by more than 1.5 over two seconds, and the flash
			// ends on white.
			float sighting = Player.sighting;
			Play("wait 120");
			Assert.True(Player.sighting < sighting - 1.5f);
			Assert.Equal(Color.white, Game.sightingBar.barBG.color);
		}

		[Fact]
		public void EnteringTheCabinHidesItsRoofAndMarksThePlayerInsideAndLeavingUndoesBoth() {
			// Opening the door doesn't mark the player inside, but stepping through does and hides
			// the roof.
			Start("SingleTent", ToTheCabinDoor + "down E\nwait\nup E\nwait");
			var roof = GameObject.Find("CabinRoof");
			Assert.False(Player.insideHouse);
			Play("down W\nwait 40\nup W\nwait 10");
			Assert.True(Player.insideHouse);
			Assert.False(roof.activeSelf);
			// A camper moved in and out again does not bring the roof back.
			var camper = Camper("CamperB").transform;
			camper.position = new Vector3(500, 250, 0);
			Play("wait 2");
			camper.position = new Vector3(900, -20, 0);
			Play("wait 2");
			Assert.False(roof.activeSelf);
			// Stepping out undoes both.
			Play("down S\nwait 50\nup S\nwait 10");
			Assert.False(Player.insideHouse);
			Assert.True(roof.activeSelf);
		}
	}
}
