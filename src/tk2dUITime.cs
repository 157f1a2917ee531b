/// <summary>
/// Class to get access to time that works with pausing the game. (Pausing is dependent on locking time scale, e.g. time scale remains > 0 at all times.)
/// </summary>
public static class tk2dUITime {
		
	/// <summary>
	/// The delta time in seconds % framerate.
	/// </summary>
	public static float deltaTime {
		// Holds the value from the last Update call; it only changes when Update runs.
		get {
			return _deltaTime;
		}
	}
	/// <summary>
	/// Used as the step until Init or Update has run.
	/// </summary>
	private static float _deltaTime = 1.0f / 60.0f;
	private static double lastRealTime = 0.0;

	/// <summary>
	/// Seeds the real-time clock, so the first paused Update measures from here and not from
	/// startup.
	/// </summary>
	public static void Init ()
	{
		lastRealTime = UnityEngine.Time.realtimeSinceStartup;
		_deltaTime = UnityEngine.Time.maximumDeltaTime;
	}
	
	public static void Update ()
	{
		// Time below minTimeScale counts as paused.
		float curRealTime = UnityEngine.Time.realtimeSinceStartup;
		float minTimeScale = 0.001f;
		float maxDeltaCutoff = 1.0f / 15.0f; //ie an assumed maximum frame rate of 15 fps
		
		// When paused, use the real time since the last call, capped at 1/15 s, so a long stall
		// doesn't jump animations ahead.
		if (UnityEngine.Time.timeScale < minTimeScale) {
			_deltaTime = UnityEngine.Mathf.Min (maxDeltaCutoff, (float)(curRealTime - lastRealTime)); //ie doesn't fast-forward incase the frame rate drops
		}
		else {
			// Undoes the time scale: with timeScale 0.5 and a deltaTime of 0.008, this gives
			// 0.016.
			_deltaTime = UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
		}
		
		// Updated on both branches, so the paused branch only ever measures one call's gap.
		lastRealTime = curRealTime;
	}
}
