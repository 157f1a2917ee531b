// Stands in for the Unity engine: cameras over a 1024x768 screen, renderers, meshes, materials, audio clips and the editor attributes; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>An orthographic camera: orthographicSize world units from the screen's centre to its top edge.</summary>
	public class Camera : Behaviour {
		/// <summary>
		/// The screen is fixed at 1024 by 768 here, while Unity's cameras use the real screen or
		/// render target size.
		/// </summary>
		public const float screenWidth = 1024, screenHeight = 768;
		public float orthographicSize = 384;

		float PixelsPerUnit { get { return screenHeight / 2 / orthographicSize; } }

		public Vector3 WorldToScreenPoint(Vector3 position) {
			// Only the camera's position is used and its rotation is ignored, unlike Unity, which
			// applies the camera's full transform and projection.
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) * PixelsPerUnit + screenWidth / 2, (position.y - c.y) * PixelsPerUnit + screenHeight / 2, position.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - screenWidth / 2) / PixelsPerUnit, c.y + (position.y - screenHeight / 2) / PixelsPerUnit, c.z + position.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			return ScreenToWorldPoint(new Vector3(position.x * screenWidth, position.y * screenHeight, position.z));
		}
	}

	public class Renderer : Component {
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component {
		public Mesh sharedMesh { get; set; }
	}

	public enum MeshTopology { Triangles }

	public class Mesh : Object {
		public Vector3[] vertices { get; set; }
		public Color32[] colors32 { get; set; }
		public Vector2[] uv { get; set; }
		public int[] indices { get; private set; }
		public Bounds bounds { get; private set; }
		public void MarkDynamic() { }
		/// <summary>
		/// topology and submesh are ignored and only the index array is kept, while Unity builds
		/// that submesh with the given topology.
		/// </summary>
		public void SetIndices(int[] indices, MeshTopology topology, int submesh) { this.indices = indices; }

		public void RecalculateBounds() {
			Vector3 min = vertices[0], max = vertices[0];
			foreach (var v in vertices) {
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) / 2, max - min);
		}
	}

	/// <summary>Keeps the shader values it is given.</summary>
	public class Material : Object {
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0; }
		public void SetVector(string name, Vector4 value) { vectors[name] = value; }
		public Vector4 GetVector(string name) { return vectors.TryGetValue(name, out var v) ? v : new Vector4(0, 0); }
	}

	/// <summary>A sound is only its name.</summary>
	public class AudioClip : Object { }

	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	public class ExecuteInEditMode : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class MultilineAttribute : Attribute { public MultilineAttribute(int lines = 3) { } }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
	public class SerializeField : Attribute { }
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
}
