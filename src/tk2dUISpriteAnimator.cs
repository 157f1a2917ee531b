using UnityEngine;

/// <summary>
/// Sprite animator that works with game time instead of Time.timeScale, so that it works
/// even if the game is paused.
/// </summary>
[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator {
	
	// Update is called once per frame
	public override void LateUpdate () { 
		
		this.UpdateAnimation(tk2dUITime.deltaTime);
	}
}
