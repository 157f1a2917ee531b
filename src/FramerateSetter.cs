/*
 * Applies targetFramerate to Application.targetFrameRate once, on Awake.
 */
using UnityEngine;

public class FramerateSetter : MonoBehaviour {
	public int targetFramerate = 60;
	void Awake()
	{
		Application.targetFrameRate = targetFramerate;
	}		
}
