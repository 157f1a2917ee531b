/*
 * Static extension methods that add small conveniences to Unity vectors, colors, transforms and
 * game objects, plus wrappers that build GoKit tween configs for transforms and 2D Toolkit
 * renderables. The tween wrappers either build a fresh GoTweenConfig (target property, easing,
 * optional delay and completion callback) and hand it to Go.to, or delegate to another wrapper
 * that does. FadeSprites relies on GetRenderables to collect every text mesh and sprite under a
 * game object, then tweens or directly sets each one's alpha. No state is kept between calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class Extensions {

	#region Vector2 Extensions
	/// <summary>
	/// Returns the angle between two 2d vectors in radians.
	/// </summary>
	public static float AngleTo(this Vector2 thisVec, Vector2 toVector)
	{
		// Subtracting gives the direction from thisVec toward toVector, so the result is that
		// direction's angle from the +x axis, in the range -π to π; e.g. (1,1) to (1,3) gives
		// Atan2(2,0) = π/2.
		Vector2 vecDiff = toVector - thisVec;
		return Mathf.Atan2(vecDiff.y, vecDiff.x);
	}

	/// <summary>
	/// Returns the angle for this vector in radians.
	/// </summary>
	public static float VectorToRad(this Vector2 thisVec)
	{
		// Atan2 takes y first; e.g. (0,1) gives π/2 and (-1,0) gives π.
		return Mathf.Atan2(thisVec.y, thisVec.x);
	}

	/// <summary>
	/// Returns a 2D vector for a radian (inverse of VectorToRad).
	/// </summary>
	public static Vector2 RadToVector(this float thisFloat)
	{
		// Always a unit vector; 0 gives (1,0) and π/2 gives about (0,1), so
		// VectorToRad(RadToVector(a)) returns a for a in -π to π.
		return new Vector2(Mathf.Cos(thisFloat), Mathf.Sin(thisFloat));
	}

	public static Quaternion QuaternionTo(this Vector2 thisVec, Vector2 toVector)
	{
		Vector2 vecDiff = toVector - thisVec;
		// Atan2 gives radians but AngleAxis expects degrees, hence Rad2Deg; e.g. (0,0) to (1,1)
		// gives a 45° turn around z.
		return Quaternion.AngleAxis(Mathf.Atan2(vecDiff.y, vecDiff.x) * Mathf.Rad2Deg, Vector3.forward);
		// Z == Vector3.forward. and for 2D objects, z angle is all that matters.
	}	
	#endregion


	public static Color InvertIfNotGreyscale(this Color color)
	{
		// Only exactly equal r, g and b count as grey, so black, white and greys come back
		// unchanged; any other color has r, g, b inverted and alpha kept, e.g. (0.2,0.5,0.8,1)
		// becomes (0.8,0.5,0.2,1).
		Color targetColor = color;
		if (targetColor.r == targetColor.g && targetColor.g == targetColor.b)
			return color;
		targetColor.r = 1f-targetColor.r;
		targetColor.g = 1f-targetColor.g;
		targetColor.b = 1f-targetColor.b;
		return targetColor;
	}

	public static string ColorToHexRGB(this Color32 color)
	{
		// X2 writes each byte as two upper-case hex digits and alpha is dropped, so
		// (255,128,0,any) gives FF8000.
		string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
		return hex;
	}
	
	public static Color HexRGBAToColor(this string hex)
	{
		// Reads four two-digit hex pairs starting at index 0 with no prefix, so the string needs
		// at least eight characters; shorter input makes Substring throw and non-hex digits make
		// byte.Parse throw. The Color32 is converted to Color on return, scaling each byte by
		// 1/255; e.g. FF000080 gives red at about 0.5 alpha.
		byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
		byte a = byte.Parse(hex.Substring(6,2), System.Globalization.NumberStyles.HexNumber);
		return new Color32(r, g, b, a);
	}

	public static Color HexRGBToColor(this string hex)
	{
		byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
		// Alpha is fixed at 255 (fully opaque), and any characters past the sixth are ignored.
		return new Color32(r,g,b,255);
	}


	#region Transform Extensions
	/// <summary>
	/// Sets the world position's x
	/// </summary>
	public static void SetWorldX(this Transform xform, float val)
	{
		// Transform.position returns a copy, so the component is changed on the copy and written
		// back; assigning xform.position.x directly would not compile.
		Vector3 vec = xform.position;
		vec.x = val;
		xform.position = vec;
	}
	public static void SetWorldY(this Transform xform, float val)
	{
		Vector3 vec = xform.position;
		vec.y = val;
		xform.position = vec;
	}
	public static void SetWorldZ(this Transform xform, float val)
	{
		Vector3 vec = xform.position;
		vec.z = val;
		xform.position = vec;
	}
	
	public static void SetLocalX(this Transform xform, float val)
	{
		// Same copy, modify, assign pattern, but on localPosition, which is relative to the
		// parent.
		Vector3 vec = xform.localPosition;
		vec.x = val;
		xform.localPosition = vec;
	}
	public static void SetLocalY(this Transform xform, float val)
	{
		Vector3 vec = xform.localPosition;
		vec.y = val;
		xform.localPosition = vec;
	}
	public static void SetLocalZ(this Transform xform, float val)
	{
		Vector3 vec = xform.localPosition;
		vec.z = val;
		xform.localPosition = vec;
	}
	#endregion

	#region Vector3 Extensions
	/// <summary>
	/// Sets just the z to the supplied value and returns. Does not alter original.
	/// </summary>
	public static Vector3 SetZ(this Vector3 vec, float val)
	{
		vec.z = val;
		return vec;
	}
	public static Vector3 SetX(this Vector3 vec, float val)
	{
		vec.x = val;
		return vec;
	}
	public static Vector3 SetY(this Vector3 vec, float val)
	{
		vec.y = val;
		return vec;
	}
	
	public static Vector3 AddZ(this Vector3 vec, float val)
	{
		// vec arrives as a by-value copy, so the Add methods return the shifted vector and the
		// caller must use the result; e.g. (1,2,3).AddZ(2) gives (1,2,5).
		vec.z += val;
		return vec;
	}
	public static Vector3 AddX(this Vector3 vec, float val)
	{
		vec.x += val;
		return vec;
	}
	public static Vector3 AddY(this Vector3 vec, float val)
	{
		vec.y += val;
		return vec;
	}
	#endregion
	
	/// <summary>
	/// Converts an int to a roman numeral. Returns an empty string for 0 or negative numbers.
	/// </summary>
	public static string ToRoman(this int number) {
	   if (number < 1) return string.Empty;
	   // Greedy recursion: each call emits the largest symbol or subtractive pair that fits and
	   // recurses on the remainder; e.g. 1994 emits M, CM, XC, IV for MCMXCIV. Values of 4000 and
	   // above simply repeat M once per thousand, each adding a call level.
	   if (number >= 1000) return "M" + ToRoman(number - 1000);
	   if (number >= 900) return "CM" + ToRoman(number - 900);
	   if (number >= 500) return "D" + ToRoman(number - 500);
	   if (number >= 400) return "CD" + ToRoman(number - 400);
	   if (number >= 100) return "C" + ToRoman(number - 100);
	   if (number >= 90) return "XC" + ToRoman(number - 90);
	   if (number >= 50) return "L" + ToRoman(number - 50);
	   if (number >= 40) return "XL" + ToRoman(number - 40);
	   if (number >= 10) return "X" + ToRoman(number - 10);
	   if (number >= 9) return "IX" + ToRoman(number - 9);
	   if (number >= 5) return "V" + ToRoman(number - 5);
	   if (number >= 4) return "IV" + ToRoman(number - 4);
	   if (number >= 1) return "I" + ToRoman(number - 1);
	   throw new ArgumentOutOfRangeException("number too large.");
	}
	
	#region GoKit Tweens
	/// <summary>
	/// Returns a GoTween for this transform.
	/// </summary>
	public static GoTween TweenLocalScale(this Transform transform, float scaleValue, float duration, GoEaseType easeType=GoEaseType.ExpoOut)
	{
		// Builds a uniform vector so all three axes reach scaleValue together.
		return TweenLocalScaleVec(transform, new Vector3(scaleValue, scaleValue, scaleValue), duration, easeType);
	}
	
	/// <summary>
	/// Returns a GoTween for this transform.
	/// </summary>
	public static GoTween TweenLocalScaleVec(this Transform transform, Vector3 scaleValue, float duration, GoEaseType easeType=GoEaseType.ExpoOut)
	{
		var config = new GoTweenConfig();
		// The string is matched against the localScale property of the transform; easing defaults
		// to ExpoOut.
		config.vector3Prop("localScale", scaleValue);
		config.setEaseType( easeType );
		
		// Go.to creates the tween for this transform over duration seconds, and the tween is
		// returned to the caller.
		var tween = Go.to( transform, duration, config);
		return tween;
	}
	
	public static GoTween TweenLocalPosition(this Transform transform, Vector3 newLocalPosition, float duration, GoEaseType easeType=GoEaseType.ExpoOut, Action onComplete = null)
	{
		var config = new GoTweenConfig();
		config.localPosition( newLocalPosition );
		config.setEaseType( easeType );
		// The wrapper ignores the tween argument and checks onComplete for null, so omitting the
		// callback is allowed.
		config.onComplete( x => { 
			if( onComplete!=null )
				onComplete();
		}); 
		
		var tween = Go.to( transform, duration, config );
		return tween;
	}
	public static GoTween TweenLocalPosition(this Transform transform, Vector3 newLocalPosition, TweenSettings settings, Action onComplete = null)
	{
		var config = new GoTweenConfig();
		config.localPosition( newLocalPosition );
		// This overload takes delay, easing and duration from TweenSettings instead of separate
		// arguments.
		config.setDelay(settings.delay);
		config.setEaseType(settings.easeType);
		config.onComplete( x => { 
			if( onComplete!=null )
				onComplete();
		}); 
		
		var tween = Go.to( transform, settings.duration, config );
		return tween;
	}
	
	public static GoTween TweenLocalXPosition(this Transform transform, float newLocalXPosition, float duration, GoEaseType easeType=GoEaseType.ExpoOut, Action onComplete = null)
	{
		var config = new GoTweenConfig();
		// Only the x component of localPosition is animated; the Y and Z variants below do the
		// same for their own axis.
		config.vector3XProp("localPosition", newLocalXPosition );
		config.setEaseType( easeType );
		config.onComplete( x => { 
			if( onComplete!=null )
				onComplete();
		}); 
		
		var tween = Go.to( transform, duration, config );
		return tween;
	}
	
	public static GoTween TweenLocalYPosition(this Transform transform, float newLocalYPosition, float duration, GoEaseType easeType=GoEaseType.ExpoOut, Action onComplete = null)
	{
		var config = new GoTweenConfig();
		config.vector3YProp("localPosition", newLocalYPosition );
		config.setEaseType( easeType );
		config.onComplete( x => { 
			if( onComplete!=null )
				onComplete();
		}); 
		
		var tween = Go.to( transform, duration, config );
		return tween;
	}
	
	public static GoTween TweenLocalZPosition(this Transform transform, float newLocalZPosition, float duration, GoEaseType easeType=GoEaseType.ExpoOut, Action onComplete = null)
	{
		var config = new GoTweenConfig();
		config.vector3ZProp("localPosition", newLocalZPosition );
		config.setEaseType( easeType );
		config.onComplete( x => { 
			if( onComplete!=null )
				onComplete();
		}); 
		
		var tween = Go.to( transform, duration, config );
		return tween;
	}
	
	public static GoTween TweenPosition(this Transform transform, Vector3 newPosition, float duration, GoEaseType easeType=GoEaseType.ExpoOut, Action onComplete = null)
	{
		var config = new GoTweenConfig();
		// position is world space, unlike the localPosition wrappers above.
		config.position(newPosition);
		config.setEaseType(easeType);
		config.onComplete( x => { 
			if( onComplete!=null )
				onComplete();
		}); 
		
		var tween = Go.to( transform, duration, config );
		return tween;
	}
	public static GoTween TweenPosition(this Transform transform, Vector3 newPosition, TweenSettings settings, Action onComplete = null)
	{
		var config = new GoTweenConfig();
		config.position(newPosition);
		config.setDelay(settings.delay);
		config.setEaseType(settings.easeType);
		config.onComplete( x => { 
			if( onComplete!=null )
				onComplete();
		}); 
		
		var tween = Go.to( transform, settings.duration, config );
		return tween;
	}
	
	public static GoTween TweenX(this Vector3 vec, float newVal, float duration, GoEaseType easeType=GoEaseType.ExpoOut)
	{
		var config = new GoTweenConfig();
		config.floatProp("x", newVal);
		config.setEaseType( easeType );
		
		return Go.to( vec, duration, config);
	}
	public static GoTween TweenY(this Vector3 vec, float newVal, float duration, GoEaseType easeType=GoEaseType.ExpoOut)
	{
		var config = new GoTweenConfig();
		config.floatProp("y", newVal);
		config.setEaseType( easeType );
		
		return Go.to( vec, duration, config);
	}
	public static GoTween TweenZ(this Vector3 vec, float newVal, float duration, GoEaseType easeType=GoEaseType.ExpoOut)
	{
		var config = new GoTweenConfig();
		config.floatProp("z", newVal);
		config.setEaseType( easeType );
		
		return Go.to( vec, duration, config);
	}
	
	public static GoTween TweenAlpha(this tk2dRuntime.IRenderable renderable, float newAlpha, float duration, GoEaseType easeType=GoEaseType.ExpoOut)
	{
		var config = new GoTweenConfig();
		// The string names a property on the renderable's runtime type, here Alpha;
		// TweenColorAlpha below targets ColorAlpha instead.
		config.floatProp("Alpha", newAlpha );
		config.setEaseType( easeType );
		var tween = Go.to( renderable, duration, config);
		return tween;
	}
	
	public static GoTween TweenColor(this tk2dRuntime.IRenderable renderable, Color newColor, float duration, GoEaseType easeType=GoEaseType.ExpoOut)
	{
		var config = new GoTweenConfig();
		// colorProp animates the whole color, alpha included.
		config.colorProp("color", newColor );
		config.setEaseType( easeType );
		var tween = Go.to( renderable, duration, config);
		return tween;
	}
	
	public static GoTween TweenColorAlpha(this tk2dRuntime.IRenderable renderable, float newAlpha, float duration, GoEaseType easeType=GoEaseType.ExpoOut)
	{
		var config = new GoTweenConfig();
		config.floatProp("ColorAlpha", newAlpha );
		config.setEaseType( easeType );
		var tween = Go.to( renderable, duration, config);
		return tween;
	}
	
	public static GoTween TweenScale(this tk2dRuntime.IRenderable renderable, Vector3 newScale, float duration, GoEaseType easeType=GoEaseType.ExpoOut)
	{
		var config = new GoTweenConfig();
		config.vector3Prop("scale", newScale );
		config.setEaseType( easeType );
		var tween = Go.to( renderable, duration, config);
		return tween;
	}
	
	public static GoTween TweenScale(this tk2dRuntime.IRenderable renderable, float newScale, float duration, GoEaseType easeType=GoEaseType.ExpoOut)
	{
		// Expands the single value to a uniform vector and reuses the Vector3 overload.
		return Extensions.TweenScale(renderable, new Vector3(newScale, newScale, newScale), duration, easeType);
	}
	
	/// <summary>
	/// Fades out all sprites in the gameobject over duration.
	/// </summary>
	public static void FadeOutSprites(this GameObject gameObject, float duration=1, 
			GoEaseType easeType=GoEaseType.ExpoOut, bool includeInactive=true, bool timeScaled=true)
	{
		// Target alpha 0; FadeInSprites passes 1 to the same helper.
		FadeSprites(gameObject, 0, duration, easeType, includeInactive, timeScaled);
	}

	public static void FadeInSprites(this GameObject gameObject, float duration=1, 
			GoEaseType easeType=GoEaseType.ExpoOut,
			bool includeInactive=true, bool timeScaled=true)
	{
		FadeSprites(gameObject, 1, duration, easeType, includeInactive, timeScaled);
	}
	
	public static void FadeSprites(this GameObject gameObject, float targetValue, float duration=1, 
			GoEaseType easeType=GoEaseType.ExpoOut,
			bool includeInactive=true, bool timeScaled=true)
	{
		foreach (tk2dRuntime.IRenderable sprite in gameObject.GetRenderables(includeInactive))
		{
			// Stops any running tween on the sprite first, so an earlier fade cannot keep changing
			// alpha against this one.
			Go.killAllTweensWithTarget( sprite );

			// A duration of zero or less skips tweening and sets alpha at once.
			if (duration > 0) {
				var config = new GoTweenConfig();
				config.floatProp("Alpha", targetValue );
				config.setEaseType( easeType );
				// When timeScaled is false the tween uses the time-scale independent update type,
				// so the fade does not follow Time.timeScale.
				config.setUpdateType( timeScaled ? GoUpdateType.Update : GoUpdateType.TimeScaleIndependentUpdate );
				Go.to( sprite, duration, config ); 
			}
			else {
				sprite.Alpha = targetValue;
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Gets all renderables (e.g. tk2dBaseSprites and tk2dTextMeshes) in the gameObject.
	/// </summary>
	public static List<tk2dRuntime.IRenderable> GetRenderables(this GameObject gameObject,
			bool includeInactive=true)
	{
		var renderables = new List<tk2dRuntime.IRenderable>();
		
		// GetComponentsInChildren also searches gameObject itself; text meshes are listed before
		// sprites, and an object with neither yields an empty list.
		renderables.AddRange( gameObject.GetComponentsInChildren<tk2dTextMesh>(includeInactive) );
		renderables.AddRange( gameObject.GetComponentsInChildren<tk2dBaseSprite>(includeInactive) );
		
		return renderables;
	}
	
	/// <summary>
	/// Sets this node and all its children to value recursively.
	/// </summary>
	public static void SetActiveRecursive(this GameObject gameObject, bool value)
	{
		gameObject.SetActive(value);
		// Iterating a Transform yields its direct children and each recursive call handles its own
		// children, so the whole hierarchy is set depth-first, parents before children.
		foreach (Transform trans in gameObject.transform)
		{
			SetActiveRecursive(trans.gameObject, value);
		}
	}
	
	/// <summary>
	/// Gets the normalized anchor for a tk2dBaseSprite anchor position.
	/// Only goes up to the collider, does not include all scale parameters.
	/// </summary>
	public static Vector3 GetNormalizedAnchor(this tk2dBaseSprite.Anchor _anchor)
	{
		// Fractions of the sprite's bounds measured from its lower-left corner: x is 0, 0.5, 1 for
		// left, center, right and y likewise for lower, middle, upper; e.g. UpperCenter gives
		// (0.5,1,0).
		switch ( _anchor ) {
    	case tk2dBaseSprite.Anchor.LowerLeft:
        	return new Vector3(0, 0, 0);
    	case tk2dBaseSprite.Anchor.LowerCenter:
        	return new Vector3(0.5f, 0, 0);
    	case tk2dBaseSprite.Anchor.LowerRight:
        	return new Vector3(1, 0, 0);
    	case tk2dBaseSprite.Anchor.MiddleLeft:
        	return new Vector3(0, 0.5f, 0);
    	case tk2dBaseSprite.Anchor.MiddleCenter:
        	return new Vector3(0.5f, 0.5f, 0);
    	case tk2dBaseSprite.Anchor.MiddleRight:
        	return new Vector3(1, 0.5f, 0);
    	case tk2dBaseSprite.Anchor.UpperLeft:
        	return new Vector3(0, 1, 0);
    	case tk2dBaseSprite.Anchor.UpperCenter:
        	return new Vector3(0.5f, 1, 0);
    	case tk2dBaseSprite.Anchor.UpperRight:
        	return new Vector3(1, 1, 0);
    	}
		// Any anchor not listed above falls through to the zero vector, the same as LowerLeft.
		return new Vector3();
	}
}
