/*
 * Animates a food bag that slides out and back and takes in items. PutItem flies an item into the
 * bag while the anim count tracks items in flight, and putaway waits until the last one lands. The
 * container jiggles every frame from two sine waves.
 */
using UnityEngine;

public class FoodSack : MonoBehaviour {
	public Transform openPos;
	public Vector3 startPos;
	public SimpleTweenSettings tweenInSettings;
	public SimpleTweenSettings tweenOutSettings;
	int anim;
	bool bagOut;
	public Transform container;
	public SineWaveSettings xShakeWave;
	public SineWaveSettings yShakeWave;
	public Transform targetPos;

	void Awake(){
		startPos = transform.localPosition;
	}

	void Update(){
		Vector3 local = container.transform.localPosition;
		local.x = xShakeWave.GetValue();
		local.y = yShakeWave.GetValue();
		container.transform.localPosition = local;
	}

	public void bringOut() {
		bagOut = true;
		Go.killAllTweensWithTarget(transform);
		Go.to(transform, tweenInSettings.duration, tweenInSettings.Config.localPosition(openPos.localPosition));
	}

	public void putaway() {
		bagOut = false;
		if(anim > 0){
			return;
		}
		Go.killAllTweensWithTarget(transform);
		Go.to(transform, tweenOutSettings.duration, tweenOutSettings.Config.localPosition(startPos));
	}

	public void PutItem(ContainerItem item) {
		item.GetComponent<Collider2D>().enabled = false;
		item.enabled = false;
		GameController.instance.player.PickUpItem(item);
		bagOut = false;
		// Clearing bagOut and counting the item lets DoneAnim put the bag away once every item has
		// landed, unless bringOut runs first.
		anim++;
		Go.killAllTweensWithTarget(transform);
		Go.to(item.transform, 1f, new GoTweenConfig().scale(Vector3.one*0.5f).localRotation(new Vector3(0,0,360), true).position(targetPos.position).onComplete(DoneAnim));
	}
	void DoneAnim(AbstractGoTween tween){
		anim--;
		if(bagOut == false && anim == 0){
			putaway();
		}
	}
}
