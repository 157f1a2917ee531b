// Stands in for GoKit: tweens of transforms and of named properties or fields, eased out exponentially, run each frame of the scene.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum GoEaseType { ExpoOut }

public class AbstractGoTween {
	public object target { get; protected set; }
}

public class GoTween : AbstractGoTween {
	internal readonly GoTweenConfig config;
	readonly float duration;
	float delayLeft, elapsed;
	bool begun;

	internal GoTween(object target, float duration, GoTweenConfig config) {
		this.target = target;
		this.duration = duration;
		this.config = config;
		delayLeft = config.delay;
	}

	/// <summary>Takes the start values when the delay ends, then eases toward the ends; true once it has set them exactly and completed.</summary>
	internal bool Tick(float dt) {
		if (!begun) {
			delayLeft -= dt;
			if (delayLeft > 0) return false;
			begun = true;
			foreach (var p in config.properties) p.Begin(target);
		}
		elapsed += dt;
		float t = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
		float eased = t < 1 ? 1 - (float)Math.Pow(2, -10 * t) : 1;
		foreach (var p in config.properties) p.Apply(target, eased);
		config.update?.Invoke(this);
		if (t < 1) return false;
		config.complete?.Invoke(this);
		return true;
	}
}

/// <summary>A property or field of the target, found by name: a float, a Vector3 or one of its axes, or a Color.</summary>
class GoTweenProperty {
	internal string name;
	internal object end;
	internal bool relative;
	internal int axis = -1;
	MemberInfo member;
	object start;

	internal void Begin(object target) {
		var type = target.GetType();
		member = (MemberInfo)type.GetProperty(name) ?? type.GetField(name);
		if (member == null) {
			Debug.LogWarning("no property or field " + name + " on " + type.Name + " to tween");
			return;
		}
		start = Get(target);
		if (axis >= 0) start = Axis((Vector3)start);
		if (relative) end = start is float f ? f + (float)end : (object)((Vector3)start + (Vector3)end);
	}

	internal void Apply(object target, float t) {
		if (member == null) return;
		object value;
		if (t >= 1) value = end;
		else if (start is float a) value = a + ((float)end - a) * t;
		else if (start is Vector3 v) value = Vector3.LerpUnclamped(v, (Vector3)end, t);
		else value = Color.Lerp((Color)start, (Color)end, t);
		if (axis >= 0) {
			var whole = (Vector3)Get(target);
			if (axis == 0) whole.x = (float)value; else if (axis == 1) whole.y = (float)value; else whole.z = (float)value;
			value = whole;
		}
		if (member is PropertyInfo p) p.SetValue(target, value);
		else ((FieldInfo)member).SetValue(target, value);
	}

	object Get(object target) { return member is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)member).GetValue(target); }
	float Axis(Vector3 v) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
}

public class GoTweenConfig {
	internal readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
	internal float delay;
	internal GoEaseType easeType;
	internal GoUpdateType updateType;
	internal Action<AbstractGoTween> complete, update;

	GoTweenConfig Add(string name, object end, bool relative, int axis = -1) {
		properties.Add(new GoTweenProperty { name = name, end = end, relative = relative, axis = axis });
		return this;
	}

	public GoTweenConfig position(Vector3 endValue, bool isRelative = false) { return Add("position", endValue, isRelative); }
	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) { return Add("localPosition", endValue, isRelative); }
	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) { return Add("localScale", endValue, isRelative); }
	/// <summary>Euler angles, so a relative 360 on z is a whole turn.</summary>
	public GoTweenConfig localRotation(Vector3 endValue, bool isRelative = false) { return Add("localEulerAngles", endValue, isRelative); }
	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false) { return Add(propertyName, endValue, isRelative); }
	public GoTweenConfig vector3Prop(string propertyName, Vector3 endValue, bool isRelative = false) { return Add(propertyName, endValue, isRelative); }
	public GoTweenConfig vector3XProp(string propertyName, float endValue, bool isRelative = false) { return Add(propertyName, endValue, isRelative, 0); }
	public GoTweenConfig vector3YProp(string propertyName, float endValue, bool isRelative = false) { return Add(propertyName, endValue, isRelative, 1); }
	public GoTweenConfig vector3ZProp(string propertyName, float endValue, bool isRelative = false) { return Add(propertyName, endValue, isRelative, 2); }
	public GoTweenConfig colorProp(string propertyName, Color endValue) { return Add(propertyName, endValue, false); }

	public GoTweenConfig setDelay(float seconds) { delay = seconds; return this; }
	/// <summary>
	/// The ease type is stored but never read, so every tween eases out exponentially, 1 -
	/// 2^(-10t), whatever is set. GoKit applies the chosen ease.
	/// </summary>
	public GoTweenConfig setEaseType(GoEaseType easeType) { this.easeType = easeType; return this; }
	public GoTweenConfig setUpdateType(GoUpdateType setUpdateType) { updateType = setUpdateType; return this; }
	public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete) { complete = onComplete; return this; }
	public GoTweenConfig onUpdate(Action<AbstractGoTween> onUpdate) { update = onUpdate; return this; }
}

/// <summary>Runs the tweens from an object of the loaded scene, so they end with it.</summary>
public class Go : MonoBehaviour {
	static readonly List<GoTween> tweens = new List<GoTween>();
	static Go runner;

	public static GoTween to(object target, float duration, GoTweenConfig config) {
		if (runner == null) {
			tweens.Clear();
			runner = new GameObject("GoKit").AddComponent<Go>();
		}
		var tween = new GoTween(target, duration, config);
		tweens.Add(tween);
		return tween;
	}

	/// <summary>Stops the target's tweens where they are, without completing them.</summary>
	public static void killAllTweensWithTarget(object target) {
		tweens.RemoveAll(t => ReferenceEquals(t.target, target));
	}

	void Update() {
		foreach (var t in tweens.ToArray()) {
			if (!tweens.Contains(t)) continue;
			// Every tween runs here in Update, and only TimeScaleIndependentUpdate changes
			// anything, giving the unscaled step. GoKit runs LateUpdate and FixedUpdate tweens in
			// those loops.
			float dt = t.config.updateType == GoUpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
			if (t.Tick(dt)) tweens.Remove(t);
		}
	}
}
