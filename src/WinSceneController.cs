using UnityEngine;
using System.Collections;

public class WinSceneController : MonoBehaviour {

	public TODOList todoList;

	public AudioLibrary audioLib;
	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds(1f);

		// Set before open so that its sound has a library. false, false leaves the text as it is
		// and needs no dismissal.
		AudioLibrary.instance = audioLib;
		todoList.open(false, false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
