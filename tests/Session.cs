using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
	/// <summary>Plays the host's scenes through its own command reader and returns what the program printed.</summary>
	static class Session {
		/// <summary>The intro walk, the list's slide-in, and a click to dismiss it: input is on afterwards, at about t 4.5 s.</summary>
		public const string Intro = "wait 270\ndown Mouse0\nwait\nup Mouse0\nwait 60\n";

		public static string Start(string scene, string commands = "") {
			return Capture(() => {
				Host.Program.Start(scene);
				Host.Program.Play(commands);
			});
		}

		public static string Play(string commands) { return Capture(() => Host.Program.Play(commands)); }

		/// <summary>Loads a fresh scene of its own that setup fills.</summary>
		public static void Scene(Action setup) {
			UnityEngine.Application.StartFresh();
			UnityEngine.Application.AddLevel("Components", setup);
			UnityEngine.Application.LoadLevel("Components");
		}

		/// <summary>Runs n frames of whatever scene is loaded, with no commands.</summary>
		public static void Frames(int n) {
			for (int i = 0; i < n; i++) UnityEngine.Application.RunFrame();
		}

		static string Capture(Action run) {
			var output = new StringWriter();
			var console = Console.Out;
			Console.SetOut(output);
			try {
				run();
			} finally {
				Console.SetOut(console);
			}
			return output.ToString();
		}

		public static GameController Game { get { return GameController.instance; } }
		public static Samsquanch Player { get { return GameController.instance.player; } }
		public static Camper Camper(string name) { return Find<Camper>(name); }
		public static T Find<T>(string name) where T : UnityEngine.Component { return UnityEngine.GameObject.Find(name).GetComponent<T>(); }
	}
}
