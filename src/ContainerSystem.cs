/*
 * Runs the close-up container view. OpenContainer moves this object onto the chosen container,
 * sets the camera's base position and activates the view. While active, Update closes on Escape or
 * right click and eases the camera around that base as the grabber's ranges change. CloseContainer
 * records the door state, tweens the camera up by cameraDropinY, and only when that tween
 * completes hides the view and clears currentContainer. The animating flag and lastContainer let a
 * reopen of the same container during that tween keep the camera where it is.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContainerSystem : MonoBehaviour {

    public bool isActive;
    public float dragZ;

    public Camera cam;
    public Grabber grabber;

    Vector3 camStartPos;

	[System.NonSerialized]
	public List<ContainerData> containers = new List<ContainerData>();

	[System.NonSerialized]
	public ContainerData currentContainer;

    [System.NonSerialized]
    public ContainerData lastContainer;

	public GameObject closeCTA;

	public FoodSack foodsack;

    public float grabItemYBoost = 10;
	public float throwVeloScaler = 3;
	public float maxThrowVelo = 10;
	public float chuckVelo = 100;
	public float verticalPlay = 80;
	public float horizontalPlay = 80;
    public float cameraDropinY = 100;
    public float itemSmoothTime = 0.2f;
    public SimpleTweenSettings closeTween;

    /// <summary>
    /// True from CloseContainer until its camera tween completes; OpenContainer reads it to tell a
    /// reopen during that tween from a fresh open.
    /// </summary>
    bool animating;

    void Awake() {
        camStartPos = cam.transform.position;
    }

    /// <summary>
    /// SmoothDamp velocities for each axis, kept across frames.
    /// </summary>
    Vector2 velo = new Vector2();
    void Update () {
        if (!isActive)
            return;

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(1)) {
            if (!GameController.instance.player.inputDisabled)
                CloseContainer();
        }

        // At YRange 1 the camera targets its base; at 0 with verticalPlay 80 it targets 80 units
        // below. X shifts right by XRange times horizontalPlay.
        float targetY = camStartPos.y + (1-grabber.YRange) * -verticalPlay;
        float targetX = camStartPos.x + grabber.XRange * horizontalPlay;
        
        //move camera
        cam.transform.SetWorldY(Mathf.SmoothDamp(cam.transform.position.y, targetY, ref velo.y, 0.2f));
        cam.transform.SetWorldX(Mathf.SmoothDamp(cam.transform.position.x, targetX, ref velo.x, 0.2f));

    }

    public void SetActive(bool active) {
        if (active == isActive)
            return;

        isActive = active;
        gameObject.SetActive(active);
    }

    /// <summary>
    /// called from other scripts to pop open container UI.
    /// data -- which container to show.
    /// </summary>
    public void OpenContainer(ContainerData data) {
        // Stops a camera tween left from an earlier close so it no longer moves the camera this
        // view now controls.
        Go.killAllTweensWithTarget(cam.transform);

        AudioLibrary.sfx(AudioLibrary.list.openContainer);

        closeCTA.SetActive(true);
        closeCTA.FadeInSprites(2, GoEaseType.ExpoOut, true, true);

        SetActive(true);

        currentContainer = data;
        data.gameObject.SetActive(true);

        // get values specific to this container from the level obj.
        verticalPlay = data.verticalPlay;
        horizontalPlay = data.horizontalPlay;

        // put the grabber in the position of the obj, snap to it
        var g = transform.position;
        g.x = data.transform.position.x;
        g.y = data.transform.position.y;
        transform.position = g;

        // just want to set the base of the camera's position
        if (animating && currentContainer == lastContainer) {
            camStartPos.x = g.x;
            camStartPos.y = g.y;
        } else {
            camStartPos.x = g.x;
            camStartPos.y = g.y;

            // setting position when fresh, no lag
            cam.transform.SetWorldX(g.x);
            cam.transform.SetWorldY(g.y + cameraDropinY);
        }

        animating = false;
    }

    public bool IsOpen {
        get {
            return currentContainer != null;
        }
    }

    public bool IsDoingStuff {
        get {
            return currentContainer != null || animating || isActive;
        }
    }

    public void CloseContainer() {

        // Guards a second close; the rest of the method requires currentContainer to be set.
        if (!isActive)
            return;

        isActive = false;

        // Read before tweenClosed, which sets the door's openValue to 0.
        currentContainer.doorOpen = currentContainer.IsOpen; // did we leave the door open?
        currentContainer.doorOpener.tweenClosed(1f/2);

        AudioLibrary.sfx(AudioLibrary.list.closeContainer);

        closeCTA.FadeOutSprites(0.5f, GoEaseType.ExpoOut, true, true);

        foodsack.putaway();

        lastContainer = currentContainer;

        if (grabber.grabbedItem != null) {
            grabber.ResetItem();
        }

        // drop down, then disable
		animating = true;

		Go.killAllTweensWithTarget(cam.transform);
		// Relative move up by cameraDropinY. Only on completion is the view hidden and
		// currentContainer cleared, so the lines after this call still see the container.
		Go.to(cam.transform, closeTween.duration, closeTween.Config.position(new Vector3(0, cameraDropinY, 0), true).onComplete(x => {
            gameObject.SetActive(false);

			animating = false;

            closeCTA.SetActive(false);
            
            if (currentContainer != null) {
				OnDoneClose();
				currentContainer.gameObject.SetActive(false);
				currentContainer = null;
			}
		}));

        // messed with tracking
        currentContainer.messedWith = true;
        Debug.Log("container messedwith=" + currentContainer.messedWith + "  doorOpen=" + currentContainer.doorOpen);
    }

    void OnDoneClose() {
        // Shows the return instructions once, when the player holds every ingredient; the
        // zero-length fade-out makes the fade-in start from transparent.
        if (!GameController.instance.returnInstructions.activeSelf && GameController.instance.player.HasIngredients()) {
            GameController.instance.returnInstructions.SetActive(true);
            GameController.instance.returnInstructions.FadeOutSprites(0f, GoEaseType.ExpoOut, true, true);
            GameController.instance.returnInstructions.FadeInSprites(1f, GoEaseType.ExpoOut, true, true);
        }
    }
}
