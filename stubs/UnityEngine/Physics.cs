// Stands in for the Unity engine: plain 2D physics with bodies, box tests, pushing out of solid colliders and the trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode2D { Force, Impulse }

	/// <summary>No gravity: forces add velocity over a step, drag slows it.</summary>
	public class Rigidbody2D : Component {
		public Vector2 velocity { get; set; }
		public float mass = 1;
		public float drag;
		internal Vector2 force;

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
			if (mode == ForceMode2D.Force) this.force += force;
			else velocity += force / mass;
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
	}

	/// <summary>The box stays axis-aligned: scale sizes it, rotation does not turn it.</summary>
	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		public override Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(offset), new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0));
			}
		}
	}

	public class PolygonCollider2D : Collider2D {
		public Vector2[] points = new Vector2[0];

		public override Bounds bounds {
			get {
				Vector3 min = transform.TransformPoint(points[0]), max = min;
				foreach (var p in points) {
					Vector3 w = transform.TransformPoint(p);
					min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), w.z);
					max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), w.z);
				}
				return new Bounds((min + max) / 2, max - min);
			}
		}
	}

	public class Collision2D {
		public Collider2D collider { get; internal set; }
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>Enabled colliders on active objects, in the order they were added.</summary>
		static List<Collider2D> Live() {
			var live = new List<Collider2D>();
			foreach (var c in Engine.components) {
				if (c is Collider2D col && col.enabled && col.gameObject.activeInHierarchy) live.Add(col);
			}
			return live;
		}

		static bool Overlap(Bounds a, Bounds b) {
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
		}

		internal static void Step(float dt) {
			foreach (var c in Engine.components.ToArray()) {
				if (!(c is Rigidbody2D body) || !body.gameObject.activeInHierarchy) continue;
				// No gravity is added, unlike Unity, whose bodies fall under gravity by default.
				body.velocity = (body.velocity + body.force / body.mass * dt) * (1 / (1 + dt * body.drag));
				body.force = Vector2.zero;
				body.transform.position += (Vector3)(body.velocity * dt);
			}
			var live = Live();
			foreach (var moving in live) {
				var body = moving.attachedRigidbody;
				if (body == null || moving.isTrigger) continue;
				foreach (var wall in live) {
					if (wall.isTrigger || wall.attachedRigidbody != null) continue;
					PushOut(body, moving.bounds, wall.bounds);
				}
			}
			var boxes = live.ConvertAll(c => c.bounds);
			var bodies = live.ConvertAll(c => c.attachedRigidbody);
			for (int i = 0; i < live.Count; i++) {
				for (int j = i + 1; j < live.Count; j++) {
					Collider2D a = live[i], b = live[j];
					if (a.gameObject == b.gameObject || (bodies[i] == null && bodies[j] == null)) continue;
					bool now = Overlap(boxes[i], boxes[j]), was = touching.Contains((a, b));
					if (now && !was) {
						touching.Add((a, b));
						Contact(a, b, "Enter");
					} else if (now && (a.isTrigger || b.isTrigger)) {
						Contact(a, b, "Stay");
					} else if (!now && was) {
						touching.Remove((a, b));
						Contact(a, b, "Exit");
					}
				}
			}
		}

		/// <summary>Moves the body out along the shorter way and stops its motion into the wall.</summary>
		static void PushOut(Rigidbody2D body, Bounds a, Bounds w) {
			if (!Overlap(a, w)) return;
			float px = Math.Min(a.max.x - w.min.x, w.max.x - a.min.x), py = Math.Min(a.max.y - w.min.y, w.max.y - a.min.y);
			Vector2 v = body.velocity;
			Vector3 shift;
			if (px < py) {
				shift = new Vector3(a.center.x < w.center.x ? -px : px, 0, 0);
				if (v.x * shift.x < 0) v.x = 0;
			} else {
				shift = new Vector3(0, a.center.y < w.center.y ? -py : py, 0);
				if (v.y * shift.y < 0) v.y = 0;
			}
			body.velocity = v;
			body.transform.position += shift;
		}

		static void Contact(Collider2D a, Collider2D b, string phase) {
			if (a.isTrigger || b.isTrigger) {
				Engine.SendTo(a.gameObject, "OnTrigger" + phase + "2D", b);
				Engine.SendTo(b.gameObject, "OnTrigger" + phase + "2D", a);
			} else if (phase == "Enter") {
				Engine.SendTo(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
				Engine.SendTo(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
			}
		}

		static bool InMask(Collider2D c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

		/// <summary>Colliders on the mask's layers whose box the segment crosses or starts in.</summary>
		public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask) {
			int n = 0;
			foreach (var c in Live()) {
				if (n == results.Length) break;
				// Tests the collider's axis-aligned box, not its shape, so a polygon or a rotated
				// box counts as hit anywhere inside its box; Unity tests the real shape.
				if (InMask(c, layerMask) && Crosses(start, end, c.bounds)) results[n++] = new RaycastHit2D { collider = c };
			}
			return n;
		}

		static bool Crosses(Vector2 s, Vector2 e, Bounds b) {
			float t0 = 0, t1 = 1;
			float[] from = { s.x, s.y }, delta = { e.x - s.x, e.y - s.y }, min = { b.min.x, b.min.y }, max = { b.max.x, b.max.y };
			for (int i = 0; i < 2; i++) {
				if (Math.Abs(delta[i]) < 1e-6f) {
					if (from[i] < min[i] || from[i] > max[i]) return false;
					continue;
				}
				float ta = (min[i] - from[i]) / delta[i], tb = (max[i] - from[i]) / delta[i];
				t0 = Math.Max(t0, Math.Min(ta, tb));
				t1 = Math.Min(t1, Math.Max(ta, tb));
				if (t0 > t1) return false;
			}
			return true;
		}

		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask) {
			var area = new Bounds((Vector3)(pointA + pointB) / 2, new Vector3(Math.Abs(pointA.x - pointB.x), Math.Abs(pointA.y - pointB.y), 0));
			return Live().FindAll(c => InMask(c, layerMask) && Overlap(area, c.bounds)).ToArray();
		}
	}
}
