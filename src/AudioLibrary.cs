/*
 * Gives game code one place to reach inspector-assigned audio clips and to play them. The static
 * reference exposes this component's clip fields, and the two static helpers pass a clip to
 * SoundKit's shared instance as a sound effect or as background music.
 */
using UnityEngine;

public class AudioLibrary : MonoBehaviour {

    public static AudioLibrary instance;
	/// <summary>
	/// Alias of instance, so callers can write AudioLibrary.list.someClip.
	/// </summary>
	public static AudioLibrary list
	{
		get
		{
			return instance;
		}
	}
	
	public AudioClip titleMusic;   
	public AudioClip gameMusic; 
	
	public AudioClip openContainer;
	public AudioClip closeContainer;
	public AudioClip openDoor;
	public AudioClip closeDoor;
	
	public AudioClip hide;
	public AudioClip unhide;
	public AudioClip lose;
	
	public AudioClip grabItem;
	public AudioClip releaseItem;
	
	public AudioClip itemInSack;
	public AudioClip paperIn;
	public AudioClip paperOut;
	
	public AudioClip footstepA;
	public AudioClip footstepB;
	
	public AudioClip uiClick;
	
	public static void sfx(AudioClip clip, float vol=1.0f)
	{
		SoundKit.instance.playSound(clip, vol);
	}
	
	public static void music(AudioClip clip)
	{
		SoundKit.instance.playBackgroundMusic(clip);
	}
}
