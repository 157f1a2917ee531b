/*
 * Tests call the extension, tween, geometry, MeshBuilder and tk2dUITouch helpers directly and
 * check each result against hand-worked numbers. Only the tween test loads a scene through
 * Session.Scene and advances time with Frames; the others build their objects in place. The
 * assembly turns off test parallelisation, so one test's scene load cannot run alongside another.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Tests.Session;

namespace Tests {
	/// <summary>The utility calls as their callers make them.</summary>
	public class UtilityJobTests {
		[Fact]
		public void ExtensionsTurnAnglesColoursHexAndRomanNumerals() {
			Assert.Equal(Mathf.PI / 2, new Vector2(0, 0).AngleTo(new Vector2(0, 1)), 4);
			// The round trip does not hand back 3π/2 but the same direction as -π/2.
			Assert.Equal(-Mathf.PI / 2, (3 * Mathf.PI / 2).RadToVector().VectorToRad(), 4);
			// From (1,1) to (1,5) points straight up, which gives a z rotation of 90 degrees.
			Assert.Equal(90f, new Vector2(1, 1).QuaternionTo(new Vector2(1, 5)).eulerAngles.z, 2);
			// Each of r, g and b becomes 1 minus itself (0.2 to 0.8, 0.5 stays 0.5, 1 to 0) while
			// alpha stays at 0.3.
			var inverted = new Color(0.2f, 0.5f, 1, 0.3f).InvertIfNotGreyscale();
			Assert.Equal(new[] { 0.8f, 0.5f, 0f, 0.3f }, new[] { inverted.r, inverted.g, inverted.b, inverted.a });
			Assert.Equal(Color.gray, Color.gray.InvertIfNotGreyscale());
			// Alpha 9 is dropped, and 255, 0 and 16 become two upper-case hex digits each.
			Assert.Equal("FF0010", new Color32(255, 0, 16, 9).ColorToHexRGB());
			// The fourth byte, 0x80 or 128, becomes alpha 128/255.
			Assert.Equal(128 / 255f, "FF000080".HexRGBAToColor().a);
			// Only the first six digits are read, so the trailing pair is ignored and alpha is 1.
			Assert.Equal(new Color(0, 1, 0, 1), "00FF00ZZ".HexRGBToColor());
			// 1994 is M + CM + XC + IV and 499 is CD + XC + IX, which shows the subtractive pairs;
			// zero gives an empty string.
			Assert.Equal("MCMXCIV", 1994.ToRoman());
			Assert.Equal("CDXCIX", 499.ToRoman());
			Assert.Equal("", 0.ToRoman());
		}

		[Fact]
		public void ExtensionsSetPositionsVectorPartsAnchorsAndWholeTreesActiveOrNot() {
			var parent = new GameObject("Parent");
			parent.transform.position = new Vector3(10, 0, 0);
			var child = new GameObject("Child");
			child.transform.parent = parent.transform;
			// With the parent at x 10, world x 15 is local x 5; the parent's y and z are 0, so
			// world z 2 and local y 3 carry over unchanged.
			child.transform.SetWorldX(15);
			child.transform.SetWorldZ(2);
			child.transform.SetLocalY(3);
			Assert.Equal(new Vector3(5, 3, 2), child.transform.localPosition);
			child.transform.SetLocalX(1);
			child.transform.SetLocalZ(0);
			child.transform.SetWorldY(-1);
			Assert.Equal(new Vector3(11, -1, 0), child.transform.position);
			// The chain works on copies: x 1, y 2 plus 2 gives 4, z 5 plus 1 gives 6.
			Assert.Equal(new Vector3(1, 4, 6), Vector3.zero.SetX(1).SetY(2).AddY(2).SetZ(5).AddZ(1));
			Assert.Equal(new Vector3(3, 0, 0), new Vector3(1, 0, 0).AddX(2));
			// In the normalised anchor, x 1 is the right edge and y 1 is the upper edge.
			Assert.Equal(new Vector3(1, 0.5f, 0), tk2dBaseSprite.Anchor.MiddleRight.GetNormalizedAnchor());
			Assert.Equal(new Vector3(0.5f, 1, 0), tk2dBaseSprite.Anchor.UpperCenter.GetNormalizedAnchor());
			parent.SetActiveRecursive(false);
			Assert.False(parent.activeSelf || child.activeSelf);
			parent.SetActiveRecursive(true);
			Assert.True(parent.activeSelf && child.activeSelf);
		}

		[Fact]
		public void TweenHelpersAndSpriteFadesReachTheirEndsInTheFrameLoop() {
			// An empty scene is loaded so that Frames has a running loop in which tweens advance.
			Scene(() => { });
			var go = new GameObject("Sign");
			var text = go.AddComponent<tk2dTextMesh>();
			var sprite = go.AddComponent<tk2dSprite>();
			// The text mesh comes before the sprite, the order in which they were added here.
			Assert.Equal(new tk2dRuntime.IRenderable[] { text, sprite }, go.GetRenderables());
			int done = 0;
			go.transform.TweenLocalPosition(new Vector3(100, 0, 0), 1, GoEaseType.ExpoOut, () => done++);
			go.transform.TweenLocalScale(2, 0.5f);
			sprite.TweenColor(new Color(1, 0, 0, 1), 0.5f);
			text.TweenColorAlpha(0.5f, 0.5f);
			// Session's Intro works out to 60 frames per second, so 30 frames is half of the
			// one-second ExpoOut tween; it is already past 90 but not finished, and the callback
			// has not run.
			Frames(30);
			Assert.InRange(go.transform.localPosition.x, 90f, 99.99f);
			Assert.Equal(0, done);
			Frames(31);
			Assert.Equal(new Vector3(100, 0, 0), go.transform.localPosition);
			Assert.Equal(new Vector3(2, 2, 2), go.transform.localScale);
			Assert.Equal(new Color(1, 0, 0, 1), sprite.color);
			Assert.Equal(0.5f, text.ColorAlpha);
			Assert.Equal(1, done);
			go.transform.TweenPosition(new Vector3(0, 50, 0), new TweenSettings { delay = 0.5f, duration = 0.5f });
			go.transform.TweenLocalYPosition(80, 0.5f);
			go.FadeOutSprites(1);
			Frames(20);
			// About 0.33 s into its 0.5 s delay, the position tween has not moved x yet.
			Assert.Equal(100f, go.transform.position.x);
			// A zero duration sets alpha at once to 0.25.
			go.FadeSprites(0.25f, 0);
			Assert.Equal(0.25f, sprite.Alpha);
			go.FadeInSprites(0.5f);
			Frames(60);
			// The delayed world tween ends after the 0.5 s local-y tween, so y ends at 50 rather
			// than 80.
			Assert.Equal(new Vector3(0, 50, 0), go.transform.position);
			Assert.Equal(1f, sprite.Alpha);
			Assert.Equal(1f, text.Alpha);
		}

		[Fact]
		public void UtilLineSegmentAndMathUtilMeasureLinesPolygonsAndPlanes() {
			// The result is the unit normal of the horizontal segment, not its direction.
			Assert.Equal(new Vector2(0, 1), Util.GetTangent(new Vector2(2, 2), new Vector2(7, 2)));
			Assert.Equal(new Vector2(-2, 1), Util.Perpendicular(new Vector2(1, 2)));
			var square = new[] { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2), new Vector2(0, 2) };
			Assert.Equal(new Vector3(1, 1, 0), Util.CalculateCentroid(square));
			Assert.Equal(new Vector3(1, 2, 3), Util.CalculateCentroid(new List<Vector3> { new Vector3(0, 0, 0), new Vector3(2, 4, 6) }));
			// (0+3+0)/3 = 1 on each axis.
			Assert.Equal(new Vector3(1, 1, 1), Util.CalculateCentroid(Vector3.zero, new Vector3(3, 0, 0), new Vector3(0, 3, 3)));
			var poly = new GameObject("Poly").AddComponent<PolygonCollider2D>();
			poly.points = square;
			poly.transform.position = new Vector3(10, 0, 0);
			// The local centroid (1,1) is moved by the transform's offset of (10,0).
			Assert.Equal(new Vector3(11, 1, 0), Util.GetPolygonCentroid(poly));
			// Around the centroid (11,1), the points lie at -135°, -45° and 45°, and they come
			// back in that order.
			var sorted = Util.CalculateClockwisePointList(poly, new List<Vector2> { new Vector2(12, 2), new Vector2(10, 0), new Vector2(12, 0) });
			Assert.Equal(new[] { new Vector2(10, 0), new Vector2(12, 0), new Vector2(12, 2) }, sorted);
			Assert.Contains(poly, Util.GetStaticPolygons());
			Assert.DoesNotContain(poly, Util.GetDynamicPolygons());
			Assert.Equal(new Vector3(0, 1, 0), Util.CreatePlaneFromLine(Vector3.zero, new Vector3(1, 0, 0)).normal);
			var hit = new Vector3(0, 0, 7);
			// The diagonals of the 2×2 square cross at (1,1); hit keeps its z of 7, so only x and
			// y are written.
			Assert.True(Util.IntersectLineSegments(Vector3.zero, new Vector3(2, 2, 0), new Vector3(0, 2, 0), new Vector3(2, 0, 0), ref hit));
			Assert.Equal(new Vector3(1, 1, 7), hit);
			Vector2 at = Vector2.zero;
			Assert.False(Util.IntersectLineSegmentsV2(Vector2.zero, new Vector2(1, 1), new Vector2(2, 2.5f), new Vector2(3, 2), ref at));
			// These are taken as endless lines: y=x and y=3-x meet at (1.5,1.5), beyond both
			// segments.
			Assert.True(Util.DoLinesIntersect(Vector2.zero, new Vector2(1, 1), new Vector2(3, 0), new Vector2(4, -1), ref at));
			Assert.Equal(new Vector2(1.5f, 1.5f), at);
			// Both slopes are 1, so the lines are parallel and do not meet.
			Assert.False(Util.DoLinesIntersect(Vector2.zero, new Vector2(1, 1), new Vector2(0, 1), new Vector2(1, 2), ref at));

			var segment = new LineSegment(new Vector2(-1, 0), new Vector2(1, 0));
			// DistanceToPoint measures to the endless line y=0, while MinimumDistanceToLineSegment
			// clamps to the end (1,0): √(16+25).
			Assert.Equal(5f, segment.DistanceToPoint(new Vector2(5, 5)));
			Assert.Equal((float)System.Math.Sqrt(41), LineSegment.MinimumDistanceToLineSegment(segment.start, segment.end, new Vector2(5, 5)), 4);
			// The unit vector runs from the nearest point (0,0) toward the query point.
			Assert.Equal(new Vector2(0, -1), LineSegment.DirectionToLineSegment(segment.start, segment.end, new Vector2(0, -3)));
			Assert.True(segment.GetSide(new Vector2(0, 1)));
			Assert.False(segment.GetSide(new Vector2(0, -1)));
			// (5,1) is 3 from the edge at x=2; the inside point (1,0.5) is 0.5 from the bottom
			// edge, which shows the distance stays positive inside.
			Assert.Equal(3f, MathUtil.DistanceToPolygon(new Vector2(5, 1), square));
			Assert.Equal(0.5f, MathUtil.DistanceToPolygon(new Vector2(1, 0.5f), square));
		}

		[Fact]
		public void MeshBuilderFillsTrimsAndGrowsItsMeshAndTouchesCopyTheirFields() {
			var builder = new MeshBuilder();
			builder.AddTriangle();
			builder.AddVertex(new Vector3(0, 0, 0), Vector2.zero, new Color32(1, 2, 3, 4));
			builder.AddVertex(new Vector3(3, 0, 0), Vector2.zero, new Color32(1, 2, 3, 4));
			builder.AddVertex(new Vector3(0, 3, 0), Vector2.zero, new Color32(1, 2, 3, 4));
			Assert.Equal(new Vector3(1, 1, 0), builder.Center);
			var material = new Material();
			var go = builder.CreateGameObject(material);
			Assert.Same(builder.mesh, go.GetComponent<MeshFilter>().sharedMesh);
			Assert.Same(material, go.GetComponent<MeshRenderer>().sharedMaterial);
			// Before trimming, the mesh holds 600 vertices even though only 3 were added.
			Assert.Equal(600, builder.mesh.vertices.Length);
			Assert.Equal(new Vector3(3, 3, 0), builder.mesh.bounds.size);
			builder.ResizeToFit();
			Assert.Equal(3, builder.mesh.vertices.Length);
			Assert.Equal(new[] { 0, 1, 2 }, builder.indices);
			builder.AddTriangle();
			Assert.Equal(1, builder.CurrentTriangle);
			// Once autoResize is on, a fourth vertex grows the trimmed array of 3 to 6.
			builder.autoResize = true;
			builder.AddVertex(Vector3.zero, Vector2.zero, new Color32());
			Assert.Equal(6, builder.vertices.Length);
			builder.Reset();
			Assert.Equal(0, builder.CurrentVertex);

			var touch = new tk2dUITouch(new Touch { phase = TouchPhase.Moved, fingerId = 2, position = new Vector2(1, 2), deltaPosition = new Vector2(0, 1), deltaTime = 0.5f });
			// The fields are joined by commas: phase, finger id, position, delta and delta time.
			Assert.Equal("Moved,2,(1.0, 2.0),(0.0, 1.0),0.5", touch.ToString());
		}
	}
}
