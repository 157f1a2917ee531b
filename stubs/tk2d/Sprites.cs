// Stands in for 2D Toolkit: sprites, sliced and clipped sprites, text meshes and the sprite animator. Nothing is drawn: a sprite is the name of its frame, and a text mesh prints its text when it shows.
using System;
using System.Linq;
using UnityEngine;

/// <summary>What sprites and text meshes share: a colour whose alpha the three alpha properties read and write.</summary>
public class tk2dRenderable : MonoBehaviour, tk2dRuntime.IRenderable {
	public Color color { get; set; } = Color.white;
	public float ColorAlpha { get { return color.a; } set { var c = color; c.a = value; color = c; } }
	public float Alpha { get { return ColorAlpha; } set { ColorAlpha = value; } }
	public float Alpha2 { get { return ColorAlpha; } set { ColorAlpha = value; } }
	public int SortingOrder { get; set; }
	public Vector3 scale { get; set; } = Vector3.one;
}

public class tk2dBaseSprite : tk2dRenderable {
	public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }
	public bool FlipX { get; set; }
	/// <summary>The frame shown: the name last set.</summary>
	public string spriteName { get; private set; }
	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite {
	public Vector2 dimensions { get; set; }
}

public class tk2dClippedSprite : tk2dBaseSprite {
	public Rect ClipRect { get; set; }
}

public class tk2dSpriteCollectionData { }

public class tk2dTextMesh : tk2dRenderable {
	public string text { get; set; } = "";
	public float charWidth = 10, lineHeight = 17;
	string shown;
	int shownFrame = -2;

	/// <summary>A box as wide as the longest line and as tall as the lines, centred on the mesh.</summary>
	public Bounds GetEstimatedMeshBoundsForString(string str) {
		var lines = str.Split('\n');
		return new Bounds(Vector3.zero, new Vector3(lines.Max(l => l.Length) * charWidth, lines.Length * lineHeight, 0));
	}

	/// <summary>Stands in for drawing: prints the text when it shows or changes, its lines joined by " / ".</summary>
	void LateUpdate() {
		if (text != shown || shownFrame != Time.frameCount - 1) {
			shown = text;
			var lines = text.Split('\n').Where(l => l.Length > 0);
			if (lines.Any()) Console.WriteLine("text " + name + ": " + string.Join(" / ", lines));
		}
		shownFrame = Time.frameCount;
	}
}

/// <summary>Plays one clip: its frame names at fps frames a second, looping, on the sprite beside it.</summary>
public class tk2dSpriteAnimator : MonoBehaviour {
	public string[] frames = new string[0];
	public float fps = 10;
	float clipTime;

	public virtual void LateUpdate() { UpdateAnimation(Time.deltaTime); }

	public void UpdateAnimation(float deltaTime) {
		clipTime += deltaTime;
		if (frames.Length > 0) GetComponent<tk2dBaseSprite>().SetSprite(frames[(int)(clipTime * fps) % frames.Length]);
	}
}
