/*
 * Loads a level with Start, then calls the game's methods directly, outside typed input, to check
 * patrol script parsing, action queues, ingredient rules and list text, door and item release,
 * camper vision and sighting, game over, container checks, level order, camera clamping, direction
 * rounding and container reopening. Container looks a container up by name with List.Find, so a
 * name the level lacks gives null. Play returns what the game printed, and the asserts search that
 * output for error and load lines.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Session;

namespace Tests {
	/// <summary>The rules, branches and error paths that play rests on, called as the game calls them in a loaded level.</summary>
	public class RuleTests {
		static ContainerData Container(string name) { return Game.containerSystem.containers.Find(c => c.name == name); }

		[Fact]
		public void PatrolScriptsTurnEachWordIntoItsActionAndLogWhatTheyCannotUse() {
			Start("SingleTent");
			var a = Camper("CamperA");
			// Ten lines give nine actions. Only the unknown verb dance is dropped; a goto to an
			// unknown node and a checkcontainer of an unknown container still make actions and log
			// an error.
			a.patrolActionsStr = "goto CamperANode\ngoto _start\ngoto Nowhere\nsay hello there  you\nwait 1500\nlook UP\nlook sideways\ncheckcontainer Cooler Sausage\ncheckcontainer Shed\ndance now";
			string output = Play("wait");
			var actions = a.actionQueue.actions;
			Assert.Equal(new[] { "GotoAction", "GotoAction", "GotoAction", "SayAction", "WaitAction", "LookAction", "LookAction", "CheckContainerAction", "CheckContainerAction" }, actions.Select(x => x.GetType().Name));
			// CamperANode is at (600, −400), _start gives (200, −400), and the unknown target
			// falls back to that same point.
			Assert.Equal(new Vector3(600, -400, 0), ((GotoAction)actions[0]).targetPos);
			Assert.Equal(new Vector3(200, -400, 0), ((GotoAction)actions[1]).targetPos);
			Assert.Equal(new Vector3(200, -400, 0), ((GotoAction)actions[2]).targetPos);
			Assert.Contains("error: Cannot find goto target 'Nowhere'", output);
			// The rest of a say line is kept exactly as typed, double space included.
			Assert.Equal("hello there  you", ((SayAction)actions[3]).str);
			// wait takes milliseconds, so 1500 becomes 1.5.
			Assert.Equal(1.5f, ((WaitAction)actions[4]).length);
			// Direction words are read regardless of case, and an unknown one gives Down.
			Assert.Equal(LookDir.Up, ((LookAction)actions[5]).dir);
			Assert.Equal(LookDir.Down, ((LookAction)actions[6]).dir);
			// A word after the container name gives the item type to check for.
			Assert.Equal("Sausage", ((CheckContainerAction)actions[7]).itemTypeName);
			Assert.Contains("error: cannot find container Shed", output);
			Assert.Contains("error: unknown npc action 'dance'  (CamperA)", output);
		}

		[Fact]
		public void APatrolQueueLoopsBackToItsFirstActionAndAPriorityQueueDropsEachOneItFinishes() {
			Start("SingleTent");
			var a = Camper("CamperA");
			// Both queues drive the same camper, so viewDir shows whichever look ran last.
			var patrol = new NPCActionQueue(a);
			var priority = new NPCActionQueue(a, true);
			foreach (var queue in new[] { patrol, priority }) {
				queue.Add(new LookAction("up"));
				queue.Add(new LookAction("left"));
			}
			// The asserts show that one Update finishes the current instant look and starts the
			// next, so after the first Update the camper faces left.
			patrol.Update();
			Assert.Equal(LookDir.Left, a.viewDir);
			// On the patrol queue the second Update wraps around to the first action, turning the
			// camper up, and removes nothing.
			patrol.Update();
			Assert.Same(patrol.actions[0], patrol.currentAction);
			Assert.Equal(LookDir.Up, a.viewDir);
			Assert.Equal(2, patrol.actions.Count);
			// The priority queue drops each finished action: one is left after the first Update,
			// none after the second, and then there is no current action.
			priority.Update();
			Assert.Single(priority.actions);
			priority.Update();
			Assert.Empty(priority.actions);
			Assert.Null(priority.currentAction);
			// A 0.1 s wait isn't finished by a single Update, so it stays queued.
			priority.Add(new WaitAction(0.1f));
			priority.Update();
			Assert.Single(priority.actions);
		}

		[Fact]
		public void IngredientsCountEachRequiredItemOnceAndTheListCapsHeldCountsAtFive() {
			Start("SingleTent");
			var required = Game.levelRequirements.ingredientsRequired;
			// With a second Eggs required, one held egg no longer covers both, so each held item
			// meets only one required entry.
			required.Add(ItemType.Eggs);
			Player.items.AddRange(new[] { ItemType.Eggs, ItemType.Sausage });
			Assert.False(Player.HasIngredients());
			Player.items.Add(ItemType.Eggs);
			Assert.True(Player.HasIngredients());
			// HasIngredients only checks and takes nothing out of the held items.
			Assert.Equal(3, Player.items.Count);
			required.Clear();
			Player.items.Clear();
			// With nothing required, the check passes even with empty hands.
			Assert.True(Player.HasIngredients());

			var go = new GameObject("Requirements");
			// The object is built inactive so its lists can be filled first. Activation then
			// counts the required entries per type (two eggs, one bacon), and bonus items stay out
			// of the counts.
			go.SetActive(false);
			var counted = go.AddComponent<LevelRequirements>();
			counted.ingredientsRequired.AddRange(new[] { ItemType.Eggs, ItemType.Bacon, ItemType.Eggs });
			counted.bonusIngredients.Add(ItemType.Soda);
			go.SetActive(true);
			Assert.Equal(new Dictionary<ItemType, int> { { ItemType.Eggs, 2 }, { ItemType.Bacon, 1 } }, counted.itemCounts);

			// The description comes out with every letter's case swapped. With seven eggs held,
			// UpdateText(true) writes the line with the held count, which the test name says is
			// capped at five. The plain call writes the line without counts.
			Game.levelRequirements.description = "abcDEz";
			Game.levelRequirements.itemCounts.Remove(ItemType.Sausage);
			Player.items.AddRange(Enumerable.Repeat(ItemType.Eggs, 7));
			Game.todoList.UpdateText(true);
			Assert.Equal("ABCdeZ\n\nEza eggZ\n", Game.todoList.textMesh.text);
			Game.todoList.UpdateText();
			Assert.Equal("ABCdeZ\n\nax eggZ\n", Game.todoList.textMesh.text);
			// A type with no special wording prints its enum name.
			Assert.Equal("Orange", Game.todoList.itemName(ItemType.Orange));
		}

		/// <summary>
		/// The open position is 100 units from the door's start, left along x or up along y, so a
		/// grab 80 along that way reads as openValue 0.8.
		/// </summary>
		static DoorOpener Door(bool xAxis) {
			var go = new GameObject("Door");
			var door = go.AddComponent<DoorOpener>();
			door.Xaxis = xAxis;
			door.scaleTarget = new GameObject("Panel").transform;
			door.targetOpenScale = new Vector3(0.1f, 0.1f, 1);
			door.doorSlideOpenPosition = new GameObject("Open").transform;
			door.doorSlideOpenPosition.position = xAxis ? new Vector3(-100, 0, 0) : new Vector3(0, 100, 0);
			return door;
		}

		[Fact]
		public void ALetGoDoorSettlesOpenPastItsPivotElseShutUnlessAFlingAlongItsAxisDecides() {
			Start("SingleTent");
			DoorOpener x = Door(true), y = Door(false);
			Play("wait");
			foreach (var (door, along) in new[] { (x, new Vector3(-1, 0, 0)), (y, new Vector3(0, 1, 0)) }) {
				door.OnUpdateGrab(along * 80);
				Assert.Equal(0.8f, door.openValue, 4);
				// With no fling, 0.8 settles fully open and 0.7 fully shut, so the pivot lies
				// between them.
				door.OnRelease(Vector3.zero);
				Assert.Equal(1f, door.openValue);
				door.OnUpdateGrab(along * 70);
				door.OnRelease(Vector3.zero);
				Assert.Equal(0f, door.openValue);
				// A fling of 6 toward open opens the door from 0.1, and one of 6 the other way
				// shuts it from 0.9. A fling of 4 is too weak, so position decides again.
				door.OnUpdateGrab(along * 10);
				door.OnRelease(along * 6);
				Assert.Equal(1f, door.openValue);
				door.OnUpdateGrab(along * 90);
				door.OnRelease(along * -6);
				Assert.Equal(0f, door.openValue);
				door.OnUpdateGrab(along * 90);
				door.OnRelease(along * -4);
				Assert.Equal(1f, door.openValue);
			}
			// Seventy frames on, the opened door's scale target has reached targetOpenScale's 0.1.
			Play("wait 70");
			Assert.Equal(0.1f, x.scaleTarget.localScale.x, 4);
		}

		[Fact]
		public void ALetGoItemGoesToTheSackOverItElseItIsThrownAtThreeTimesTheHandSpeedCappedAtTen() {
			Start("SingleTent");
			Game.containerSystem.OpenContainer(Container("Fridge"));
			Play("wait");
			var eggs = Find<ContainerItem>("Eggs");
			var juice = Find<ContainerItem>("Orange_Juice");
			juice.OnGrab();
			// The thrown velocity is three times the hand's, so (2, 1) becomes (6, 3), and the
			// item moves to layer 12.
			juice.OnRelease(new Vector3(2, 1, 0));
			Assert.Equal(new Vector2(6, 3), juice.GetComponent<Rigidbody2D>().velocity);
			Assert.Equal(12, juice.gameObject.layer);
			eggs.OnGrab();
			// A held item is lifted to z −5 and drops back to −1 on release.
			Assert.Equal(-5f, eggs.transform.position.z);
			eggs.OnRelease(new Vector3(0, -20, 0));
			// (0, −20) × 3 has length 60, and the cap of 10 gives (0, −10), keeping the direction.
			Assert.Equal(new Vector2(0, -10), eggs.GetComponent<Rigidbody2D>().velocity);
			Assert.Equal(-1f, eggs.transform.position.z);
			// With overSack set, a release adds the item to the player's items and turns off the
			// item and its collider instead of throwing it.
			eggs.overSack = true;
			Play("wait");
			eggs.OnRelease(Vector3.zero);
			Assert.Equal(new[] { ItemType.Eggs }, Player.items);
			Assert.False(eggs.enabled || eggs.GetComponent<Collider2D>().enabled);
		}

		[Fact]
		public void ACamperSeesOnlyAVisiblePlayerInItsRadiusAndConeWithClearSightAndItsSightingDecaysAfterTheCooldown() {
			Start("SingleTent", "wait");
			var a = Camper("CamperA");
			a.setViewDir(LookDir.Left);
			// Resets sighting, puts the camper at camperX and the player at playerX on row y (−600
			// unless given), raises the player by playerY, and runs one vision check.
			float Seen(float camperX, float playerX, float playerY, float y = -600) {
				a.sighting = 0;
				a.transform.position = new Vector3(camperX, y, 0);
				Player.transform.position = new Vector3(playerX, playerY + y, 0);
				a.VizCheck();
				return a.sighting;
			}
			// Facing left from x 150, the camper sees a player 200 ahead and sees one 50 ahead
			// more strongly. At 300 ahead the player is out of range, and 50 ahead with 100 up is
			// outside the cone while 50 up is inside. On row −400 the same 200 gap gives nothing,
			// and an invisible player gives nothing.
			Assert.True(Seen(150, -50, 0) > 0);
			Assert.True(Seen(150, 100, 0) > Seen(150, -50, 0));
			Assert.Equal(0f, Seen(150, -150, 0));
			Assert.Equal(0f, Seen(150, 100, 100));
			Assert.True(Seen(150, 100, 50) > 0);
			Assert.Equal(0f, Seen(150, -50, 0, -400));
			Player.invisible = true;
			Assert.Equal(0f, Seen(150, 100, 0));

			// A sighting of 80 reads 40 after 55 frames, then falls a little, to between 38 and
			// 39.9, within 10 more frames.
			a.sighting = 0;
			a.SeeSasquatch(80);
			Play("wait 55");
			Assert.Equal(40f, a.sighting);
			Play("wait 10");
			Assert.InRange(a.sighting, 38f, 39.9f);
			// The vision meter shows sighting as a fraction of 100.
			Assert.Equal(a.sighting / 100, a.visionMeter.value);

			// With a container view open, 60 sighting leaves it open, but a further 2 closes it.
			Game.containerSystem.OpenContainer(Container("Cooler"));
			a.sighting = 0;
			a.SeeSasquatch(60);
			Assert.True(Game.containerSystem.isActive);
			a.SeeSasquatch(2);
			Assert.False(Game.containerSystem.isActive);
		}

		[Fact]
		public void GameOverCountsOnceAndPicksTheIndoorLineWhenThePlayerIsInside() {
			Start("SingleTent", "wait");
			var a = Camper("CamperA");
			// Inside the house the camper's line is the cabin one.
			Player.insideHouse = true;
			a.SeeSasquatch(1000);
			Assert.Equal("SOMETHING IS IN THE CABIN!", ((SayAction)a.priorityQueue.actions[0]).str);
			// A second GameOver from another camper adds no speech, so game over happens only
			// once.
			Game.GameOver(Camper("CamperB"));
			Assert.Empty(Camper("CamperB").priorityQueue.actions.OfType<SayAction>());
		}

		[Fact]
		public void ACheckedContainerGetsItsTypesLineOnlyOnceAndADoorOnlyLeftOpenIsShutWithoutAWord() {
			Start("SingleTent", "wait");
			var a = Camper("CamperA");
			var fridge = Container("Fridge");
			// Starting the check twice on a messed-with container gives one line, the one for its
			// type (set to Cupboard here), and shuts its door.
			fridge.type = ContainerType.Cupboard;
			fridge.messedWith = true;
			fridge.doorOpener.openValue = 1;
			var check = new CheckContainerAction("Fridge") { target = a };
			check.Start();
			check.Start();
			Assert.Equal(new[] { "SOMEONE WAS IN HERE" }, a.priorityQueue.actions.OfType<SayAction>().Select(s => s.str));
			Assert.Equal(0f, fridge.doorOpener.openValue);
			// A door left open but untouched is shut with nothing said, and the queue still holds
			// only the earlier line.
			var cooler = Container("Cooler");
			cooler.doorOpen = true;
			cooler.doorOpener.openValue = 1;
			new CheckContainerAction("Cooler") { target = a }.Start();
			Assert.Equal(0f, cooler.doorOpener.openValue);
			Assert.Single(a.priorityQueue.actions);
		}

		[Fact]
		public void LeavingWithTheFoodGoesThroughTheFiveLevelsInOrderAndThenToTheWinScene() {
			var loaded = new List<string>();
			// Each level is started, given its required items and left. The loaded scene is read
			// from the first load line within 90 frames, and HasWon is true only after the last
			// level.
			for (int i = 0; i < Constants.LEVELS.Count; i++) {
				Start(Constants.LEVELS[i], "wait");
				Player.items.AddRange(Game.levelRequirements.ingredientsRequired);
				Game.LeaveArea();
				loaded.Add(System.Text.RegularExpressions.Regex.Match(Play("wait 90"), "load (\\w+)").Groups[1].Value);
				Assert.Equal(i + 1 == Constants.LEVELS.Count, GameModel.Instance.HasWon);
			}
			Assert.Equal(new[] { "CabinAndTent", "SushiStuff", "MediumMoreCampersRVs", "LotsOfCampersCabins", "Win" }, loaded);
		}

		[Fact]
		public void TheFollowCameraKeepsHalfAViewInsideTheAreaAndTheLeftAndTopWinWhenTheAreaIsSmaller() {
			Start("SingleTent", "wait");
			var follow = Game.gameCamera.GetComponent<FollowCamera>();
			// The numbers fit a half-view of 512 by 384, the stub camera's default size. A far
			// up-left point is held at the area's left edge + 512 and top − 384, and a point
			// already inside is unchanged. For a 100-by-100 area, the left and top win: x = 0 +
			// 512 and y = 100 − 384 = −284.
			Assert.Equal(new Vector3(-688, 416, 5), follow.Clamp(new Vector3(-5000, 5000, 5)));
			Assert.Equal(new Vector3(100, -50, 0), follow.Clamp(new Vector3(100, -50, 0)));
			follow.areaTL = new Vector3(0, 100, 0);
			follow.areaBR = new Vector3(100, 0, 0);
			Assert.Equal(new Vector3(512, -284, 0), follow.Clamp(new Vector3(50, 50, 0)));
		}

		[Fact]
		public void DirectionsComeFromTheNearestQuarterTurn() {
			// Angles are in radians and rounded to the nearest quarter turn: 1.6 is near π/2 (Up),
			// −3.0 near −π (Left), −1.6 near −π/2 (Down), and 6.2 wraps near 2π (Right). A vector
			// goes by its angle, and (0.2, −3) points mostly down.
			Assert.Equal(LookDir.Right, Camper.DirFromAngle(0.1f));
			Assert.Equal(LookDir.Up, Camper.DirFromAngle(1.6f));
			Assert.Equal(LookDir.Left, Camper.DirFromAngle(-3.0f));
			Assert.Equal(LookDir.Down, Camper.DirFromAngle(-1.6f));
			Assert.Equal(LookDir.Right, Camper.DirFromAngle(6.2f));
			Assert.Equal(LookDir.Down, Camper.DirFromVector(new Vector2(0.2f, -3)));
		}

		[Fact]
		public void OpeningAContainerAgainDuringItsLiftAwayStopsTheLiftSoItStaysOpen() {
			Start("SingleTent", "wait");
			var system = Game.containerSystem;
			var cooler = Container("Cooler");
			system.OpenContainer(cooler);
			Play("wait 30");
			// Closing starts the camera's lift away, and 10 frames into the lift the container is
			// opened again. Sixty frames later it is open and the camera is below where the lift
			// had taken it.
			system.CloseContainer();
			Play("wait 10");
			float y = system.cam.transform.position.y;
			system.OpenContainer(cooler);
			Play("wait 60");
			Assert.True(system.IsOpen && system.isActive && cooler.gameObject.activeSelf);
			Assert.True(system.cam.transform.position.y < y);
		}
	}
}
