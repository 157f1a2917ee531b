// Stands in for SoundKit and the sound device: each sound and the music are printed by their clip's name.
using System;
using UnityEngine;

public class SoundKit {
	/// <summary>One for the whole run, so the music carries on across scenes.</summary>
	public static readonly SoundKit instance = new SoundKit();
	public SKSound backgroundSound;

	public void playSound(AudioClip audioClip, float volume) { Console.WriteLine("sound " + audioClip.name); }

	public void playBackgroundMusic(AudioClip audioClip) {
		Console.WriteLine("music " + audioClip.name);
		backgroundSound = new SKSound();
	}

	public class SKSound {
		/// <summary>Ends the music.</summary>
		public void fadeOut(float duration, bool destroyWhenDone) {
			Console.WriteLine("music fades");
			if (instance.backgroundSound == this) instance.backgroundSound = null;
		}
	}
}
