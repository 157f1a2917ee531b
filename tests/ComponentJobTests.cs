/*
 * Builds small scenes by hand through Session's Scene, steps them with Frames, and checks the
 * components' positions, rotations, material values, sprite names and pool counts. Add places a
 * new object and returns its component, so each test wires fields inside the Scene callback. The
 * asserts right after Scene, such as the pool's two objects and the frame rate of 30, show that
 * start-up code has run by the time Scene returns. Sixty frames make one second of game time here:
 * a mover at 250 a second ends at y 250, and a turner at 90 degrees a second ends at 90, after
 * Frames(60).
 */
using UnityEngine;
using Xunit;
using static Tests.Session;

namespace Tests {
	/// <summary>The scene components, each in a scene of its own run through the frame loop.</summary>
	public class ComponentJobTests {
		/// <summary>
		/// Every object starts at z 0, and x and y default to the origin.
		/// </summary>
		static T Add<T>(string name, float x = 0, float y = 0) where T : Component {
			var go = new GameObject(name);
			go.transform.position = new Vector3(x, y, 0);
			return go.AddComponent<T>();
		}

		[Fact]
		public void CamerasFollowTheirTargetsSmoothlyAndTheFollowCameraStaysInsideTheArea() {
			FollowCamera follow = null;
			FollowTarget chaser = null, locked = null;
			Transform target = null;
			Scene(() => {
				var area = Add<BoxCollider2D>("Area");
				// The area is 1000 by 1000 around the origin, so its edges are at plus and minus
				// 500.
				area.size = new Vector2(1000, 1000);
				area.gameObject.tag = "AreaBounds";
				follow = Add<FollowCamera>("Camera");
				follow.cam = follow.gameObject.AddComponent<Camera>();
				// Size 100 gives a half-view of 100 units up and, by the stub camera's screen
				// ratio, 100 × 1024 / 768 = 400/3 units across.
				follow.cam.orthographicSize = 100;
				target = Add<AutoMover>("Target", 100, 50).transform;
				chaser = Add<FollowTarget>("Chaser");
				locked = Add<FollowTarget>("Locked");
				chaser.target = locked.target = target;
				locked.locked = true;
			});
			follow.SetTarget(target);
			// Ten frames in, both followers are partway between 0 and 100, so they ease toward the
			// target rather than jump to it.
			Frames(10);
			Assert.InRange(follow.transform.position.x, 10f, 95f);
			Assert.InRange(chaser.transform.position.x, 10f, 95f);
			// After 120 frames in all, both have settled on the target at (100, 50).
			Frames(110);
			Assert.Equal(100f, follow.transform.position.x, 0);
			Assert.Equal(50f, chaser.transform.position.y, 0);
			// Once the target moves, the locked follower matches its x within the same frame.
			target.GetComponent<AutoMover>().delta = new Vector3(60, 0, 0);
			Frames(1);
			Assert.Equal(target.position.x, locked.transform.position.x);
			// Far past the corner, the camera stops half a view inside the area: x = 500 − 400/3 ≈
			// 366.67 and y = −500 + 100 = −400.
			target.position = new Vector3(900, -900, 0);
			Frames(120);
			Assert.Equal(500 - 400 / 3f, follow.transform.position.x, 3);
			Assert.Equal(-400f, follow.transform.position.y, 3);
			Assert.False(GameObject.Find("Area").GetComponent<BoxCollider2D>().enabled);
			// Passing true puts the camera on the target's x at once, with no easing; the target
			// is already past 900, so this move is not clamped to the area either.
			follow.SetTarget(target, true);
			Assert.Equal(target.position.x, follow.transform.position.x);
		}

		[Fact]
		public void SortingMovingTurningFrameRateVignetteAndTheUITimedAnimatorKeepWorking() {
			SortableObject prop = null;
			DynamicSortableObject walker = null;
			AutoRotate turner = null;
			VignetteAnimator vignette = null;
			tk2dUISpriteAnimator animator = null;
			Scene(() => {
				// Prop's z is expected at −20 + (100 + 50) / 500 = −19.7, which is its y plus
				// offset scaled by 1/500, under a base of −20.
				prop = Add<SortableObject>("Prop", 0, 100);
				prop.offset = 50;
				walker = Add<DynamicSortableObject>("Walker", 0, 0);
				walker.gameObject.AddComponent<AutoMover>().delta = new Vector3(0, 250, 0);
				turner = Add<AutoRotate>("Turner");
				turner.rotationSpeed = 90;
				Add<FramerateSetter>("Rate").targetFramerate = 30;
				vignette = Add<VignetteAnimator>("Vignette");
				vignette.vignetteMaterial = new Material();
				vignette.vignetteScaleNormal = 2;
				Add<tk2dUIManager>("UI").uiCamera = Add<Camera>("UICamera");
				animator = Add<tk2dUISpriteAnimator>("Animated");
				animator.gameObject.AddComponent<tk2dSprite>();
				animator.frames = new[] { "a", "b", "c", "d" };
				animator.fps = 4;
			});
			Assert.Equal(30, Application.targetFrameRate);
			Frames(60);
			Assert.Equal(-20 + 150 / 500f, prop.transform.position.z, 4);
			// At 250 units a second, one second puts the walker at y 250 and its z at −20 + 250 /
			// 500 = −19.5, so it is re-sorted as it moves.
			Assert.Equal(250f, walker.transform.position.y, 1);
			Assert.Equal(-20 + walker.transform.position.y / 500, walker.transform.position.z, 1);
			Assert.Equal(90f, turner.transform.localEulerAngles.z, 1);
			// The scaler has risen from vignetteScaleNormal 2 but stays under 3.
			Assert.InRange(vignette.vignetteMaterial.GetFloat("VignetteScaler"), 2f, 3f);
			var noise = vignette.vignetteMaterial.GetVector("NoiseUVOffset");
			Frames(6);
			// The noise offset changes within six frames.
			Assert.NotEqual(noise.x, vignette.vignetteMaterial.GetVector("NoiseUVOffset").x);
			// Frame names follow the stub's (int)(time × fps) % count. After 66 frames, 1.1 s at
			// fps 4, this gives 4 % 4 = 0, which is "a". With timeScale 0 the walker stops, yet 30
			// more frames reach 1.6 s, 6 % 4 = 2, which is "c". So this animator runs on unscaled
			// UI time.
			Assert.Equal("a", animator.GetComponent<tk2dSprite>().spriteName);
			float y = walker.transform.position.y;
			Time.timeScale = 0;
			Frames(30);
			Assert.Equal(y, walker.transform.position.y);
			Assert.Equal("c", animator.GetComponent<tk2dSprite>().spriteName);
		}

		[Fact]
		public void PoolsHandOutTakeBackGrowAndCleanUp() {
			ObjectPool pool = null;
			Scene(() => {
				var prefab = new GameObject("Bullet");
				new GameObject("Trail").transform.parent = prefab.transform;
				pool = Add<ObjectPool>("Pool");
				pool.prefab = prefab;
				pool.initialPoolSize = 2;
			});
			// initialPoolSize objects are made up front as inactive children of the pool, and
			// currentPoolSize counts those free to hand out.
			Assert.Equal(2, pool.currentPoolSize);
			Assert.False(pool.transform.GetChild(0).gameObject.activeSelf);
			var first = pool.GetObject();
			Assert.True(first.activeSelf);
			// Clones are numbered in the order the pool made them and keep the prefab's child.
			Assert.Equal("Bullet(Clone) 1", first.name);
			Assert.Equal(1, first.transform.childCount);
			pool.GetObject();
			// With both free objects out, a third request grows the pool with clone 3, and the
			// free count stays 0.
			var grown = pool.GetObject();
			Assert.Equal("Bullet(Clone) 3", grown.name);
			Assert.Equal(0, pool.currentPoolSize);
			// A returned object is made inactive and is the next one handed out, and the generic
			// overload returns its component.
			pool.PutObject(grown);
			Assert.False(grown.activeSelf);
			Assert.Same(grown, pool.GetObject<Transform>().gameObject);
			// Cleanup takes back the three objects still out, so three are free.
			pool.Cleanup();
			Assert.Equal(3, pool.currentPoolSize);
			// With deactivePooledObjects false, an object put back while still active is counted
			// once after Cleanup, and the free count stays 3.
			pool.deactivePooledObjects = false;
			var kept = pool.GetObject();
			kept.SetActive(true);
			pool.PutObject(kept);
			pool.Cleanup();
			Assert.Equal(3, pool.currentPoolSize);

			// Made with 2 StringBuilders ready, the pool creates a fresh one for a third request
			// and hands back a returned one next.
			var managed = new ManagedObjectPool<System.Text.StringBuilder>(2);
			var a = managed.GetObject();
			managed.GetObject();
			var made = managed.GetObject();
			Assert.NotSame(a, made);
			managed.PutObject(a);
			Assert.Same(a, managed.GetObject());
		}
	}
}
