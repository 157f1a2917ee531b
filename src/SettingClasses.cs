/*
 * Inspector-serializable setting groups: a sine wave sampler and tween timing settings, two of
 * which build GoTweenConfig values.
 */
using System;
using UnityEngine;

[Serializable] public class SineWaveSettings {
	public float period=1;
	public float periodOffset=0;
	public float magnitude=.5f;
	public float baseValue=.5f;
	
	bool hasRandomizedOffset = false;
	
	public bool randomizeOffset = false;
	
	public float GetValue() {
		// The random offset is picked once, on the first call, so the wave keeps a fixed phase
		// afterwards.
		if (randomizeOffset && !hasRandomizedOffset) {
			periodOffset = UnityEngine.Random.value*10000;
			hasRandomizedOffset = true;
		}
		// Output swings between baseValue - magnitude and baseValue + magnitude, which is 0 to 1
		// by default. period scales time, so period 1 repeats every 2π seconds.
		return Mathf.Sin(Time.time*period + periodOffset)*magnitude + baseValue;
	}
}

[Serializable] public class TweenSettings {
	public float delay=0;
	public float duration=1;
	public GoEaseType easeType = GoEaseType.ExpoOut;
	
	public bool waitForCompletion = true;
    public float extraWaitTime = 0;
	public float WaitTime {
		// Example: delay 0.5, duration 1 and extra 0.2 give 1.7 seconds; the result is 0 when not
		// waiting.
		get { return waitForCompletion ? (delay+duration+extraWaitTime) : 0; }
	}
	
}
[Serializable] public class SimpleTweenSettings {
	public float delay=0;
	public float duration=1;
	public GoEaseType easeType = GoEaseType.ExpoOut;
	
	public GoTweenConfig Config {
		get { return new GoTweenConfig().setDelay(delay).setEaseType(easeType); }
	}
}

[Serializable] public class SuperSimpleTweenSettings {
	public float duration=1;
	public GoEaseType easeType = GoEaseType.ExpoOut;
	
	public GoTweenConfig Config {
		get { return new GoTweenConfig().setEaseType(easeType); }
	}
}
