using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host {
	/// <summary>
	/// The start: does Unity's part for a player. Sets up the Title scene, then reads commands, one a line:
	/// down K / up K (a KeyCode name; Mouse0 and Mouse1 are the buttons), mouse X Y (screen pixels),
	/// scroll DY, wait N (run N frames, then print the status line); # starts a comment.
	/// </summary>
	public static class Program {
		public static void Main() {
			Start("Title");
			Play(Console.In);
		}

		/// <summary>A fresh run: the clock at zero, no keys held, the pointer mid-screen, the level order at the given scene, and that scene set up.</summary>
		public static void Start(string scene) {
			Application.StartFresh();
			Input.mousePosition = new Vector3(Camera.screenWidth / 2, Camera.screenHeight / 2, 0);
			UnityEngine.Random.InitState(1);
			GameModel.Instance.CurrentLevelIndex = Math.Max(0, Constants.LEVELS.IndexOf(scene));
			Scenes.Register();
			Application.LoadLevel(scene);
		}

		public static void Play(TextReader commands) {
			string line;
			while ((line = commands.ReadLine()) != null) Do(line);
		}

		public static void Play(string commands) { Play(new StringReader(commands)); }

		static void Do(string line) {
			var w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			float x = 0, y = 0;
			bool number = w.Length > 1 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
			if ((w[0] == "down" || w[0] == "up") && w.Length == 2 && Enum.GetNames(typeof(KeyCode)).Contains(w[1])) {
				Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]), w[0] == "down");
			} else if (w[0] == "mouse" && w.Length == 3 && number && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) {
				Input.mousePosition = new Vector3(x, y, 0);
			} else if (w[0] == "scroll" && w.Length == 2 && number) {
				Input.mouseScrollDelta = new Vector2(0, x);
			} else if (w[0] == "wait" && (w.Length == 1 || (w.Length == 2 && number && x >= 1))) {
				for (int i = 0; i < (w.Length == 1 ? 1 : (int)x); i++) Application.RunFrame();
				Console.WriteLine(Status());
			} else {
				Console.WriteLine("error: unknown command " + line);
			}
		}

		/// <summary>Time and scene; in a level also the player, held items, current action, open container or list, and each camper's sighting.</summary>
		public static string Status() {
			var s = string.Format(CultureInfo.InvariantCulture, "t={0:F2} scene={1}", Time.time, Application.loadedLevelName);
			var game = GameController.instance;
			if (game == null) return s;
			var p = game.player;
			s += string.Format(CultureInfo.InvariantCulture, " player=({0:F0},{1:F0}) items=[{2}] action={3}",
				p.transform.position.x, p.transform.position.y, string.Join(",", p.items), p.CurrentAction != null ? p.CurrentAction.Label : "-");
			if (game.containerSystem.IsOpen) s += " container=" + game.containerSystem.currentContainer.name;
			if (game.todoList.isOpen) s += " list=open";
			foreach (var c in game.campers) s += string.Format(CultureInfo.InvariantCulture, " {0}={1:F0}", c.name, c.sighting);
			return s;
		}
	}
}
