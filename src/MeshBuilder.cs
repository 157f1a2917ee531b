/*
 * Builds a dynamic Unity mesh by appending vertices and triangles into preallocated arrays,
 * tracked by two counters. Callers add vertices with AddVertex and index them with an AddTriangle
 * form. UpdateMesh or ApplyToObject then pushes the arrays to the mesh, and Reset rewinds the
 * counters for the next build. The arrays double in size only when autoResize is set, and
 * ResizeToFit trims them to what was used.
 */
using UnityEngine;

public class MeshBuilder {
	public Mesh mesh;
	public Vector3[] vertices;
	public Color32[] colors;
	public Vector2[] uvs;
	public int[] indices;
	
	private static int meshBuilderCount = 0;
	
	private int currentVertex=0;
	private int currentTriangle=0;
	public int CurrentVertex { get { return currentVertex; } }
	public int CurrentTriangle { get { return currentTriangle; } }
	
	public bool autoResize;
	
	/// <summary>
	/// Mean of the added vertices only; with none added, each component is 0/0.
	/// </summary>
	public Vector3 Center {
		get {
			Vector3 center = Vector3.zero;
			for (int i=0; i<currentVertex; i++) {
				center += vertices[i];
			}
			return center/currentVertex;
		}
	}
	
	public MeshBuilder() {
		mesh = CreateMesh();
		
		// Starts with room for 600 vertices and 200 triangles (600 indices). copyPrevData is false
		// because the arrays are still null on this first call.
		ResizeMeshVertices(3*200, false);
		ResizeMeshTriangles(200, false);
		
		UpdateMesh();
	}
	
	public Mesh CreateMesh() {
		Mesh m = new Mesh();
		m.name = "MeshBuilder "+(meshBuilderCount++);
		m.MarkDynamic();
		return m;
	}
	
	/// <summary>
	/// Replaces all three per-vertex arrays together so they keep one length. With copyPrevData,
	/// the first min(old, new) entries carry over and the rest are defaults.
	/// </summary>
	public Mesh ResizeMeshVertices(int numVertices, bool copyPrevData) {
		
		var newVertices = new Vector3[numVertices];
		var newColors = new Color32[numVertices];
		var newUvs = new Vector2[numVertices];
		
		if (copyPrevData) {
			int len = Mathf.Min(newVertices.Length, vertices.Length);
			for (int i=0; i<len; i++) {
				newVertices[i] = vertices[i];
				newColors[i] = colors[i];
				newUvs[i] = uvs[i];
			}
		}
		
		mesh.vertices = vertices = newVertices;
		mesh.colors32 = colors = newColors;
		mesh.uv = uvs = newUvs;
		
		return mesh;
	}
	
	public Mesh ResizeMeshTriangles(int numTriangles, bool copyPrevData) {
		
		var newIndices = new int[numTriangles * 3];
		
		if (copyPrevData) {
			int len = Mathf.Min(newIndices.Length, indices.Length);

			for (int i=0; i<len; i++) {
				newIndices[i] = indices[i];
			}
		}
		
		indices = newIndices;
		mesh.SetIndices( indices, MeshTopology.Triangles, 0 );
		
		return mesh;
	}
	
	/// <summary>
	/// Example: 150 vertices in a 600-slot array shrink it to 150, and 40 triangles shrink 600
	/// indices to 120.
	/// </summary>
	public void ResizeToFit() {
		if (currentVertex != vertices.Length) {
			ResizeMeshVertices( currentVertex, true );
		}
		if (currentTriangle*3 != indices.Length) {
			ResizeMeshTriangles( currentTriangle, true );
		}
	}
	
	
	/// <summary>
	/// Zeroing the indices turns any triangle that is not rewritten into a degenerate one at vertex
	/// 0. Vertex data stays in place until later AddVertex calls overwrite it.
	/// </summary>
	public void Reset() {
		for (int i=indices.Length-1; i>=0; i--) {
			indices[i]=0;
		}
		
		currentVertex = 0;
		currentTriangle = 0;
	}
	
	public void UpdateMesh() {
		
		// Unused slots past currentVertex collapse onto vertex 0, so stale data is neither drawn
		// nor counted in bounds.
		FillRemainingVertices();
		
		mesh.vertices = vertices;
		mesh.colors32 = colors;
		mesh.uv = uvs;
		mesh.SetIndices( indices, MeshTopology.Triangles, 0 );
	}
	
	void FillRemainingVertices() {
		Vector3 v = vertices[0];
		for (int i=currentVertex; i<vertices.Length; i++) {
			vertices[i] = v;
		}
	}
	
	public void AddVertex( Vector3 position, Vector2 uv, Color32 color ) {
		// When the array is full, autoResize doubles its capacity (for example 600 to 1200) and
		// keeps the data; otherwise the vertex is dropped with an error.
		if (currentVertex == vertices.Length) {
			if (autoResize) {
				ResizeMeshVertices( (vertices.Length * 2), true );
			} else {
				Debug.LogError("MeshBuilder cannot fit any more vertices!");
				return;
			}
		}
		
		vertices[currentVertex] = position;
		uvs[currentVertex] = uv;
		colors[currentVertex] = color;
		
		currentVertex++;
	}
	
	/// <summary>
	/// With autoResize off a full index array only logs and returns false, and the caller skips
	/// the triangle, as AddVertex skips a vertex.
	/// </summary>
	bool CheckAutoresizeTriangles() {
		if (currentTriangle*3 == indices.Length) {
			if (autoResize) {
				ResizeMeshTriangles( currentTriangle*2, true );
			} else {
				Debug.LogError("MeshBuilder cannot fit any more triangles!");
				return false;
			}
		}
		return true;
	}
	
	public void AddTriangle( int indexOne, int indexTwo, int indexThree ) {
		if (!CheckAutoresizeTriangles()) return;
		
		indices[currentTriangle*3] = indexOne;
		indices[currentTriangle*3+1] = indexTwo;
		indices[currentTriangle*3+2] = indexThree;
		
		currentTriangle++;
	}
	
	/// <summary>
	/// Offsets are relative to the next vertex to be added, so call this before the matching
	/// AddVertex calls. With currentVertex 12, (0,1,2) becomes (12,13,14).
	/// </summary>
	public void AddTriangleOffset( int indexOne, int indexTwo, int indexThree ) {
		if (!CheckAutoresizeTriangles()) return;
		
		indices[currentTriangle*3] = currentVertex+ indexOne;
		indices[currentTriangle*3+1] = currentVertex+ indexTwo;
		indices[currentTriangle*3+2] = currentVertex+ indexThree;
		
		currentTriangle++;
	}
	
	/// <summary>
	/// Indexes the next three vertices to be added, the same as AddTriangleOffset(0,1,2).
	/// </summary>
	public void AddTriangle() {
		if (!CheckAutoresizeTriangles()) return;
		
		indices[currentTriangle*3] = currentVertex;
		indices[currentTriangle*3+1] = currentVertex+1;
		indices[currentTriangle*3+2] = currentVertex+2;

		currentTriangle++;
	}
	
	public GameObject CreateGameObject(Material mat, bool calculateBounds=true) {
		var go = new GameObject();
		var mf = go.AddComponent<MeshFilter>();
		var mr = go.AddComponent<MeshRenderer>();
		
		mr.sharedMaterial = mat;
		
		ApplyToObject(go, calculateBounds);
		
		return go;
	}
	
	/// <summary>
	/// The object must already have a MeshFilter. It receives the builder's own mesh as sharedMesh,
	/// so later rebuilds show on it without reassigning.
	/// </summary>
	public void ApplyToObject(GameObject obj, bool calculateBounds=true) {
		UpdateMesh();

		if (calculateBounds)
			mesh.RecalculateBounds();

		var mf = obj.GetComponent<MeshFilter>();
		mf.sharedMesh = mesh;
	}
}
