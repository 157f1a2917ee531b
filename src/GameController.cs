using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour {
    /// <summary>
    /// Set in Awake and read through GameController.instance by other components.
    /// </summary>
    public static GameController instance;

    public Samsquanch player;
    public SightingBar sightingBar;
    public ContainerSystem containerSystem;
    public GameObject levelContainers;
    public Fader fader;
    public LevelRequirements levelRequirements;

    public bool runIntroSequence;

    public Transform playerStartPosition;
    public Vector3 playerInitialPosition;

    public Material vignetteMaterial;
    public float vignetteScaleNormal;
    public SineWaveSettings vignettePulseWave;

    float timeSinceNoiseUpdate;

    public float boundsWalkback = 10f;
    public float introWalkSeconds = 2f;
    public float noiseUpdateFrequency = 0.1f;

    public Camera gameCamera;
    public Camera uiCamera;
    FollowCamera followCam;

    //--- TUTORIALS
    public GameObject movementTutorial;
    public GameObject continueAction;
    
    public GameObject todoTutorial;

    public GameObject returnInstructions;
    public SineWaveSettings returnPulse;

    public CamperDialog dialog;
    public TODOList todoList;

    public List<Camper> campers = new List<Camper>();

    public AudioLibrary audioLibrary;

    void Awake() {
        instance = this;
        AudioLibrary.instance = audioLibrary;
  
        runIntroSequence = true;

        //male sure references are good
        if (player == null) {
            player = FindObjectOfType<Samsquanch>();
        }
        if (levelContainers == null) {
            levelContainers = GameObject.FindGameObjectWithTag("LevelContainers");
        }

        // level requirements
        levelRequirements = FindObjectOfType<LevelRequirements>();
        if (levelRequirements == null) {
            Debug.LogError("Scene needs LevelRequirements !!");
        }

        // cam
        followCam = gameCamera.GetComponent<FollowCamera>();
        // Snaps the camera onto the player, then clears the target so the camera stays put until
        // IntroSequence sets it again.
        followCam.SetTarget(player.followTarget, moveInstantly:true);

        // we dont start with cam target
        followCam.SetTarget(null);

        playerInitialPosition = player.transform.position;
        
        // start hidden -- may get overridden during tutorials
        movementTutorial.SetActive(false);
        continueAction.SetActive(false);
        todoTutorial.SetActive(false);

        // start the game music (won't stop, goes to next level)
        AudioLibrary.music(AudioLibrary.list.gameMusic);
	}

    void Start() {
		fader.FadeIn(2f);

        if (runIntroSequence) {
            StartCoroutine(IntroSequence());
        }
    }
	
	// Update is called once per frame
	void Update () {
        // R reloads the current level at any time and skips the rest of this frame's update.
        if (Input.GetKeyDown(KeyCode.R)) {
            Restart();
            return;
        }

        // pulsing return instructions
        if (returnInstructions.activeSelf) {
			returnInstructions.GetComponentInChildren<tk2dTextMesh>().ColorAlpha = returnPulse.GetValue();
        }

    }

    IEnumerator IntroSequence() {
        player.inputDisabled = true;

        // The player is moved to the start point and made to walk toward where the scene placed
        // it, for introWalkSeconds.
        var walkDir = player.transform.position - playerStartPosition.position;
        player.transform.position = playerStartPosition.position;
        player.forceWalk = walkDir.normalized;
        player.forceWalkSeconds = introWalkSeconds;

        yield return new WaitForSeconds(introWalkSeconds + .5f);
        followCam.SetTarget(player.followTarget);

		todoList.open(true, false);
		yield return new WaitForSeconds(1f);
        while (todoList.isOpen)
            yield return 0;
		player.inputDisabled = false;
		
        yield return new WaitForSeconds(1f);

        // movement tutorial
        if (levelRequirements.showMovementTutorial) {
            movementTutorial.SetActive(true);
            // A zero-length fade-out followed by a fade-in starts the tutorial from transparent.
            movementTutorial.FadeOutSprites(0, GoEaseType.ExpoOut, true, true);
            movementTutorial.FadeInSprites(1, GoEaseType.ExpoOut, true, true);
            yield return new WaitForSeconds(.5f);

            // wait until player has moved
            var startTime = Time.time;
            while (!DidMove()) {
                yield return 0;
            }
            movementTutorial.FadeOutSprites(1, GoEaseType.ExpoOut, true, true);

            yield return new WaitForSeconds(1.5f);

            // container tutorial
            todoTutorial.SetActive(true);
            todoTutorial.FadeOutSprites(0, GoEaseType.ExpoOut, true, true);
            todoTutorial.FadeInSprites(1, GoEaseType.ExpoOut, true, true);
            yield return new WaitForSeconds(1.5f);

            // wait until player has checked the container
            startTime = Time.time;
            while (!CheckedTODO() && Time.time - startTime < 10 && !containerSystem.IsOpen) {
                yield return 0;
            }
            todoTutorial.FadeOutSprites(1, GoEaseType.ExpoOut, true, true);
        }
    }

    bool DidMove() {
        // Moving means the player's body speed is above 1.
        return instance.player.body.velocity.magnitude > 1;
    }

    bool CheckedTODO() {
		return todoList.isOpen;
    }

    bool gameOvered;
    public void GameOver(Camper camper) {
        // Only the first call takes effect, so a second camper spotting the player changes
        // nothing.
        if (gameOvered)
            return;

        gameOvered = true;

        player.inputDisabled = true;

        // other campers look at player, have them do nothing.
        foreach (var c in campers) {
            // Other campers face the player and get a 999-second wait, which holds them in place
            // for the rest of this scene.
            if (c != camper) {
                c.LookAt(player.transform.position, 0);
				c.AddPriorityAction(new WaitAction(999));
            }
        }

        Debug.Log("GAMEOVERED " + dialog + "  " + camper);
        //--- PLAYER RAN BY HOUSE, GAME OVER.
        if (player.insideHouse) {
            camper.AddPriorityAction(new SayAction(dialog.SawSaquatchInside));
        } else {
            camper.AddPriorityAction(new SayAction(dialog.PickRandom(dialog.sawSasquatch)));
        }
        camper.AddPriorityAction(new WaitAction(999));

        StartCoroutine(GameoverSequence());
    }

    IEnumerator GameoverSequence() {
        AudioLibrary.sfx(AudioLibrary.list.lose);
        // Three seconds for the lose sound, a one-second fade, then the current level reloads.
        yield return new WaitForSeconds(3f);

        fader.FadeOut(1);
        yield return new WaitForSeconds(1);
        Restart();
    }

    public void LeaveArea() {
        Debug.Log("Leaving area !!");

        var walkDir = playerStartPosition.position - player.transform.position;

        // if all ingredients found, go back to house
        if (player.HasIngredients()) {
            player.forceWalk = walkDir.normalized;
            player.forceWalkSeconds = 10;

            Debug.Log("collected all ingredients");

            StartCoroutine(LeaveSequence());
        } 
        
        //  not all done
        else {
            StartCoroutine(ReturnSequence());

            player.forceWalk = -walkDir.normalized;
            player.forceWalkSeconds = .5f; 
        }
    }

    IEnumerator ReturnSequence() {
        yield return new WaitForSeconds(.6f);

        todoList.open(true, true);
    }

    IEnumerator LeaveSequence() {

        // fade audio
        if (SoundKit.instance.backgroundSound != null) {
            SoundKit.instance.backgroundSound.fadeOut(1f, false);
        }

        yield return new WaitForSeconds(.3f);

        fader.FadeOut(1);
        yield return new WaitForSeconds(1);

        // With three levels, leaving the third raises the index to 3, HasWon becomes true and the
        // Win scene loads; otherwise the next level's name is loaded.
        GameModel.Instance.CurrentLevelIndex++;

		if (GameModel.Instance.HasWon) {
			Application.LoadLevel("Win");
        } else {
			Application.LoadLevel(GameModel.Instance.CurrentLevelName);
        }
	}

    public void Restart() {
        Application.LoadLevel(GameModel.Instance.CurrentLevelName);
    }
}

/// <summary>
/// A plain lazily created singleton, not a component, so its level index sits in a static field and
/// survives scene loads.
/// </summary>
public class GameModel {

    static GameModel _instance;
    public static GameModel Instance {
        get {
            if (_instance == null) {
                _instance = new GameModel();
            }
            return _instance;
        }
    }

    public int CurrentLevelIndex;

    public bool HasWon {
        get {
            return CurrentLevelIndex >= Constants.LEVELS.Count;
        }
    }
    
    public string CurrentLevelName {
        get {
            // Throws if CurrentLevelIndex is past the end of LEVELS; LeaveSequence checks HasWon
            // before reading it.
            return Constants.LEVELS[CurrentLevelIndex];
        }
    }

    public GameModel() {
    }

}
