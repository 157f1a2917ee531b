/*
 * Runs the title screen: at Start it makes the scene's AudioLibrary the shared instance, plays
 * title music, fades in and hooks hover events that change the play text's alpha. The first click
 * on play disables the button, plays a click, fades out over a second, then loads the first entry
 * of Constants.LEVELS.
 */
using UnityEngine;
using System.Collections;

public class TitleSceneController : MonoBehaviour {

	public AudioLibrary audiolib;
	public Fader fader;
	public tk2dUIItem playbutton;
	public tk2dTextMesh playText;

	bool playClicked;

	public float hoveralpha = 0.5f;
	public float normalpha = 0.7f;
	// Use this for initialization
	void Start () {
		AudioLibrary.instance = audiolib;
		AudioLibrary.music(AudioLibrary.list.titleMusic);

		fader.FadeIn(1f);

		playbutton.OnHoverOver += HandleOnHoverOver;
		playbutton.OnHoverOut += HandleOnHoverOut;

		playText.ColorAlpha = normalpha;
	}

	void HandleOnHoverOver() {
		playText.ColorAlpha = hoveralpha;
	}

	void HandleOnHoverOut() {
		playText.ColorAlpha = normalpha;
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnClickPlay() {
		// playClicked blocks repeat clicks, and the button is also disabled.
		if (playClicked) {
			return;
		}

		// The disabled button and the playClicked flag both stop the sequence from starting twice.
		playbutton.enabled = false;

		AudioLibrary.sfx(AudioLibrary.list.uiClick);


		playClicked = true;
		StartCoroutine(StartGameSequence());
	}

	IEnumerator StartGameSequence() {
		fader.FadeOut(1f);
		// The wait matches the one-second fade, so the level loads once it finishes.
		yield return new WaitForSeconds(1f);

		Application.LoadLevel(Constants.LEVELS[0]);
	}
}
