// Stands in for the Unity engine: objects, components, behaviours and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>As in Unity, an object of a scene that was unloaded equals null.</summary>
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T FindObjectOfType<T>() where T : Object {
			foreach (var c in Engine.components) {
				if (c is T t && c.gameObject.activeInHierarchy) return t;
			}
			return null;
		}

		public static Object[] FindObjectsOfType(Type type) {
			var found = new List<Object>();
			foreach (var c in Engine.components) {
				if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) found.Add(c);
			}
			return found.ToArray();
		}

		/// <summary>Copies the object's tree with its components and their fields; references into the tree point at the copies.</summary>
		public static Object Instantiate(Object original) {
			var map = new Dictionary<Object, Object>();
			bool wasLoading = Engine.loading;
			Engine.loading = true;
			var root = Clone(original as GameObject ?? ((Component)original).gameObject, null, map);
			foreach (var pair in map) {
				if (pair.Key is Component from && !(from is Transform)) {
					for (var t = from.GetType(); t != typeof(Component); t = t.BaseType) {
						// Every instance field below Component is copied, private and unserialized
						// ones too, and an array or list is shared with the original rather than
						// duplicated, unlike Unity, which copies only serialized fields and gives
						// the clone its own arrays and lists.
						foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
							object v = f.GetValue(from);
							if (v is Object o && map.TryGetValue(o, out var copy)) v = copy;
							f.SetValue(pair.Value, v);
						}
					}
				}
			}
			Engine.loading = wasLoading;
			if (!wasLoading) Engine.AwakeActive();
			return original is GameObject ? root : map[original];
		}

		static GameObject Clone(GameObject from, Transform parent, Dictionary<Object, Object> map) {
			var go = new GameObject(parent == null ? from.name + "(Clone)" : from.name) { tag = from.tag, layer = from.layer };
			go.activeSelf = from.activeSelf;
			map[from] = go;
			map[from.transform] = go.transform;
			go.transform.SetParentKeepLocal(parent);
			go.transform.localPosition = from.transform.localPosition;
			go.transform.localRotation = from.transform.localRotation;
			go.transform.localScale = from.transform.localScale;
			foreach (var c in from.components) {
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in from.transform) Clone(child.gameObject, go.transform, map);
			return go;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.owner = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component {
			var c = (T)Activator.CreateInstance(typeof(T));
			Attach(c);
			return c;
		}

		internal void Attach(Component c) {
			Engine.FillSerialized(c);
			c.owner = this;
			components.Add(c);
			Engine.components.Add(c);
			if (!Engine.loading && activeInHierarchy) Engine.Awake(c);
		}

		public T GetComponent<T>() {
			foreach (var c in components) {
				if (c is T t) return t;
			}
			return default(T);
		}

		public T GetComponentInChildren<T>() {
			var all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			var found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) return;
			foreach (var c in components) {
				if (c is T t) found.Add(t);
			}
			foreach (Transform child in transform) child.gameObject.Collect(found, includeInactive);
		}

		/// <summary>
		/// Turning an object off only clears the flag, so no OnDisable is sent from here as Unity
		/// sends it.
		/// </summary>
		public void SetActive(bool value) {
			if (activeSelf == value) return;
			activeSelf = value;
			if (value && !Engine.loading) Engine.AwakeActive();
		}

		/// <summary>
		/// Compares the whole name only, so a path such as "a/b" is matched as a plain name,
		/// whereas Unity walks the hierarchy along such a path.
		/// </summary>
		public static GameObject Find(string name) {
			return Engine.objects.Find(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.Find(g => g.tag == tag && g.activeInHierarchy);
		}

		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			if (!Engine.SendTo(this, methodName, null) && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!", this);
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object {
		internal GameObject owner;
		internal bool awoken, started;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public bool CompareTag(string tag) { return owner.tag == tag; }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain flag here: changing it sends no OnEnable or OnDisable, which Unity does.
		/// </summary>
		public bool enabled { get; set; } = true;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		/// <summary>
		/// Starts the routine even when the object is inactive, where Unity refuses and logs an
		/// error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine { owner = this, routine = routine };
			if (c.Step()) Engine.coroutines.Add(c);
			return c;
		}
	}

	/// <summary>Runs an iterator one step a frame: yield null or 0 waits a frame, WaitForSeconds waits that much game time.</summary>
	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;
		internal int frame;

		internal bool Step() {
			try {
				if (!routine.MoveNext()) return false;
			} catch (Exception e) {
				Engine.Report(e);
				return false;
			}
			frame = Time.frameCount;
			resumeAt = routine.Current is WaitForSeconds w ? Time.now + w.seconds - 1e-6 : 0;
			return true;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>Setting the parent keeps the world position, as in Unity.</summary>
		public Transform parent {
			get { return parentTransform; }
			// Only the world position is kept, while local rotation and scale stay as they were;
			// Unity also keeps the world rotation and scale.
			set { var world = position; SetParentKeepLocal(value); position = world; }
		}

		internal void SetParentKeepLocal(Transform value) {
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Quaternion rotation { get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; } }
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 d = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
		}

		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
	}
}
