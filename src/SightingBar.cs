/*
 * Shows a 0 to 1 value as the width of a sliced sprite and flashes the background for a second
 * whenever the value rises.
 */
using UnityEngine;

public class SightingBar : MonoBehaviour {
	public tk2dSlicedSprite bar;
	public tk2dSlicedSprite barBG;
	[Range(0,1f)]
	public float value = 1;
	public float minimumWidth = 1;

	private float lastValue;
	private float originalWidth;
	private float lastWarningTime = -1;
	// Use this for initialization
	void Start () {
		originalWidth = bar.dimensions.x;
	}
	
	// Update is called once per frame
	void Update () {
		Vector2 dims = bar.dimensions;
		// Width scales from the width read at Start, clamped between minimumWidth and that width.
		dims.x = Mathf.Max(minimumWidth, Mathf.Min(originalWidth, originalWidth * value));
		bar.dimensions = dims;


		// Any rise restarts a one-second window in which the background pulses between white and
		// gray.
		if (value > lastValue) {
			lastWarningTime = Time.time;
		}

		if (Time.time - lastWarningTime < 1f) {
			barBG.color = Color.Lerp(Color.white, Color.gray, ((Mathf.Sin(Time.time * 10) + 1) / 2));
		} else {
			barBG.color = Color.white;
		}


		lastValue = value;
	}


}
