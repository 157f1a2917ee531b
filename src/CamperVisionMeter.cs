/*
 * Shows a camper's sighting fraction as a clipped bar. Any value above zero fades it in, a value
 * of 1 or more makes it blink on the negative half of a sine, and alpha moves at most 0.1 per
 * frame.
 */
using UnityEngine;

public class CamperVisionMeter : MonoBehaviour {

	public float value;
	public tk2dSprite bg;
	public tk2dClippedSprite filler;
	public float fullFlashSpeed = 3;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		float baseAlpha = value > 0 ? 1 : 0;
		if(value >= 1){
			baseAlpha = Mathf.Sin(Time.time*fullFlashSpeed) < 0 ? 1 : 0;
		}
		bg.ColorAlpha =	 Mathf.MoveTowards(bg.ColorAlpha, baseAlpha, 0.1f);
		filler.ColorAlpha = Mathf.MoveTowards(filler.ColorAlpha, baseAlpha, 0.1f);
		Rect rect = filler.ClipRect;
		rect.height = value;
		filler.ClipRect = rect;
	}
}
