/*
 * Declares tk2d rendering interfaces, bit flags for flipping and rotating tiles, and the kinds of
 * player action.
 */
using System;


namespace tk2dRuntime {
	public interface IRenderable {
		UnityEngine.Color color { get; set; }
		float ColorAlpha { get; set; }
		float Alpha { get; set; }
		float Alpha2 { get; set; }
		int SortingOrder { get; set; }
	}
	public interface ISpriteCollectionForceBuild {
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
		void ForceBuild();
	}
}

[Flags]
public enum tk2dTileFlags {
	None = 0,
	/// <summary>
	/// Flags use only bits 24 to 26, so they can be combined with values held in the lower bits.
	/// </summary>
	FlipX = 1 << 24,
	FlipY = 1 << 25,
	Rot90 = 1 << 26,
}

public enum ActionType
{
	OpenContainer,
	OpenDoor,
	Hide

}
