/*
 * Shows a slide-in list of the level's required items: open and close tween the transform between
 * closedPos and openPos and show or hide the container object. Update opens it while Q is held or
 * the wheel scrolls up, and closes it on Q release, wheel down or an open container. It also
 * closes after autoCloseTime, unless mustBeDismissed is set; then a click after the open tween
 * closes it. UpdateText builds the text from levelRequirements, passing digits and names through
 * the remap and unmap substitution tables.
 */
using UnityEngine;
using System.Collections.Generic;

public class TODOList : MonoBehaviour {

	public Transform openPos;
	public Transform closedPos;

	public tk2dTextMesh textMesh;
	public SuperSimpleTweenSettings openTween;
	public SuperSimpleTweenSettings closeTween;


	[System.NonSerialized]
	public bool isOpen;
	public GameObject container;

	public SineWaveSettings xShakeWave;
	public SineWaveSettings yShakeWave;

	/// <summary>
	/// Time of the last open; -1 before any open.
	/// </summary>
	private float openTime = -1;
	public float autoCloseTime = 3f;


	/// <summary>
	/// Set per call by open and cleared by close.
	/// </summary>
	public bool mustBeDismissed;
	/// <summary>
	/// When false, Start skips the text, Update ignores input and timers, and open skips the
	/// busy-container check.
	/// </summary>
	public bool doUpdates = true;


	/// <summary>
	/// Display names for some items; any other item falls back to its enum name.
	/// </summary>
	private Dictionary<ItemType, string> dumbLookup = new Dictionary<ItemType, string>() {
		{ItemType.Sausage ,"sassidges"},
		{ItemType.Ketchup ,"ketchupz"},
		{ItemType.Cakeslice ,"yummy cakes"},
		{ItemType.Eggs ,"eggz"},
		{ItemType.Bacon ,"bacon"},

		{ItemType.Orange_Juice ,"oranj juice"},

		{ItemType.Chicken_Leg ,"chikin"}
	};


	public string itemName(ItemType t) {
		if (dumbLookup.ContainsKey(t)) {
			return dumbLookup[t];
		} 
		return t.ToString();

	}

	/// <summary>
	/// Each key is replaced throughout the string in turn; digits and the slash become letters.
	/// </summary>
	public Dictionary<string, string> remaptable = new Dictionary<string, string>() {
		{"1", "a"},
		{"2", "b"},
		{"3", "c"},
		{"4", "D"},
		{"5", "E"},
		{"/", "z"}
		
	};


	public Dictionary<string, string> unmaptable = new Dictionary<string, string>() {
		{"a", "A"},
		{"b", "B"},
		{"c", "C"},
		{"D", "d"},
		{"E", "e"},
		{"z", "Z"},
	};

	// Use this for initialization
	void Start () {
		if (doUpdates) {
			UpdateText();
		}
		// Starts at the closed position with the container hidden.
		transform.localPosition = closedPos.localPosition;

		container.SetActive(false);
	}

	public string remap(string str) {
		foreach (var kvp in remaptable) {
			str = str.Replace(kvp.Key, kvp.Value);
		}

		return str;
	}

	public string unmap(string str) {
		foreach (var kvp in unmaptable) {
			str = str.Replace(kvp.Key, kvp.Value);
		}
		
		return str;
	}

	public void UpdateText(bool showCounts = false) {

		string text = string.Empty;

		foreach (var kvp in GameController.instance.levelRequirements.itemCounts) {
			if (!showCounts) {
				// Needed count then name: 3 Eggs gives "cx eggZ", since remap turns 3 into c and
				// unmap turns the z in eggz into Z.
				text += remap(kvp.Value.ToString()) + "x " + unmap(itemName( kvp.Key )) + "\n";

			} else {
				// Carried count, capped at 5, then needed: carrying 2 of 3 Eggs gives "bzc eggZ".
				text += remap(Mathf.Min(5, GameController.instance.player.GetItemCount(kvp.Key)).ToString()) + "z" + remap(kvp.Value.ToString()) + " " + unmap(itemName( kvp.Key )) + "\n";
			}

		}
		textMesh.text = unmap(GameController.instance.levelRequirements.description) + "\n\n" + text;


	}

	// Update is called once per frame
	void Update () {
		bool brokenByClick = false;

		if (doUpdates) {
			if (!GameController.instance.player.inputDisabled) {
				// Held Q keeps the list open, and opening closes any open container first.
				if (Input.GetKeyDown(KeyCode.Q) || Input.GetKey(KeyCode.Q) || Input.mouseScrollDelta.y > 0) {
					if (GameController.instance.containerSystem.IsOpen) {
						GameController.instance.containerSystem.CloseContainer();
					}

					if (!isOpen) {
						open();
					}
				}
				
				if (Input.GetKeyUp(KeyCode.Q)|| Input.mouseScrollDelta.y < 0 
				      || brokenByClick || GameController.instance.containerSystem.IsOpen) {
					if (isOpen) {
						close();
					}
				}
			}

			// A held Q stops the auto-close.
			if (isOpen && Time.time - openTime > autoCloseTime && !mustBeDismissed && !Input.GetKey(KeyCode.Q)) {
				close();
			}

			// Clicks count only after the open tween's duration has passed.
			if (mustBeDismissed && isOpen && Time.time - openTime > openTween.duration) {
				if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) {
					close();
				}
			}
		}

		// Sine waves set the container's local x and y every frame, even when doUpdates is false.
		Vector3 containerShakeSpot = container.transform.localPosition;
		containerShakeSpot.x = xShakeWave.GetValue();
		containerShakeSpot.y = yShakeWave.GetValue();
		container.transform.localPosition = containerShakeSpot;

	
	}

	/// <summary>
	/// Ignored when already open or, with doUpdates, while the container system is busy;
	/// showProgress rebuilds the text with carried counts.
	/// </summary>
	public void open(bool mustBeDismissed = false, bool showProgress = true) {
		
		if (isOpen) {
			return;
		}

		if (doUpdates && GameController.instance.containerSystem.IsDoingStuff) {
			return;
		}

		AudioLibrary.sfx(AudioLibrary.list.paperOut);

		if (showProgress) {
			UpdateText(true);
		}
		this.mustBeDismissed = mustBeDismissed;
		isOpen = true;
		container.SetActive(true);
		// Killing running tweens first stops a pending close tween from hiding the container after
		// it opens.
		Go.killAllTweensWithTarget(transform);
		Go.to(transform, openTween.duration, openTween.Config.localPosition(openPos.localPosition));
		openTime = Time.time;

		// The continue prompt snaps to transparent, then fades in over a second.
		if (mustBeDismissed) {
			GameController.instance.continueAction.SetActive(true);
			Extensions.FadeOutSprites(GameController.instance.continueAction, 0f, GoEaseType.ExpoOut, true, true);
			Extensions.FadeInSprites(GameController.instance.continueAction, 1f, GoEaseType.ExpoOut, true, true);
		}
	}

	/// <summary>
	/// Fades the prompt only if this open required dismissal, then slides out and hides the
	/// container when the tween completes.
	/// </summary>
	public void close() {
		if (!isOpen) {
			return;
		}
		AudioLibrary.sfx(AudioLibrary.list.paperIn);
		if (mustBeDismissed) {
			Extensions.FadeOutSprites(GameController.instance.continueAction, 1f, GoEaseType.ExpoOut, true, true);
		}
		mustBeDismissed = false;
		isOpen = false;
		Go.killAllTweensWithTarget(transform);
		Go.to(transform, closeTween.duration, closeTween.Config.localPosition(closedPos.localPosition).onComplete(x=>container.SetActive(false)));


	}
}
