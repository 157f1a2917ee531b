/*
 * FadeOut shows the sprite and tweens its alpha from 0 to 1. FadeIn tweens it from 1 to 0, then
 * hides the object.
 */
using UnityEngine;

public class Fader : MonoBehaviour {
    public tk2dSprite sprite;

    public SuperSimpleTweenSettings fadeSettings;

    public void FadeOut(float len) {
        sprite.Alpha = 0;
        gameObject.SetActive(true);
        Go.to(sprite, len, fadeSettings.Config.floatProp("Alpha", 1));
    }
    public void FadeIn(float len) {
        sprite.Alpha = 1;
        gameObject.SetActive(true);
        Go.to(sprite, len, fadeSettings.Config.floatProp("Alpha", 0).onComplete(x => {
            gameObject.SetActive(false);
        }));
    }
}
