using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	// World 1's Anchors level: ground to x 20, the overshoot anchor at (23, 2.5), ground from 25 to 43, the dragon's moving
	// anchor from (40, 3) on, ground from 50, the gate at 66. Plus the backgrounds, the parallax layer and the FPS line.
	public class AnchorTests
	{
		[Fact]
		public void AUserOvershootsOneAnchorThenRidesTheDragonsAnchorUntilTheDragonDropsIt()
		{
			GameRun run = GameRun.AtIceLevel("Anchors");
			run.Do("key Space", "wait 6.4", "hold Space 0.2", "wait 0.1");
			// a block behind the anchor, on the rope's line beyond it, leaves the anchor in reach
			OvershootAnchor anchor = Object.FindObjectOfType<OvershootAnchor>();
			Vector3 dog = Object.FindObjectOfType<Player>().transform.position;
			var block = new GameObject("Block") { layer = LayerMask.NameToLayer(PhysicalLayers.SOLID) };
			block.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
			block.transform.position = anchor.transform.position + (anchor.transform.position - dog).normalized * 1.5f;
			run.Do("key Space");
			Object.Destroy(block);
			var overshoot = Player(run.Do("wait 0.3", "screen"));
			Assert.Equal("OvershootState", overshoot.state);
			var landed = Player(run.Do("wait 1.2", "screen"));
			Assert.False(anchor.GetComponent<Collider2D>().enabled, "unhooked after the slingshot");
			Assert.True(landed.state == "FreeRunState" && landed.x > 25f, landed.ToString());

			var swing = Player(run.Do("wait 4.4", "hold Space 0.2", "wait 0.1", "key Space", "wait 0.6", "screen"));
			Assert.Equal("SwingState", swing.state);
			AnchorHolderBehaviour holder = Object.FindObjectOfType<AnchorHolderBehaviour>();
			Assert.True(holder.transform.position.x > 46f, "the dragon flies on: " + holder.transform.position);
			DragonAnimationManager dragon = holder.holder;
			int released = 0;
			dragon.OrbReleasedEvent += () => released++;
			// with the dog as its target (as a SwingAnchorManager gives it) and in its reach at the top of the swing, the head
			// turns to the dog by less than maxHeadAngle; once out of reach it idles
			dragon.maxAttackDistance = 3f;
			holder.SetTarget = Object.FindObjectOfType<Player>().transform;
			run.Do("wait 0.6");
			Vector3 toDog = Object.FindObjectOfType<Player>().transform.position - dragon.head.position;
			float towardsDog = Vector3.Angle(Vector3.right, toDog) * (toDog.y > 0f ? -1f : 1f);
			Assert.True(Mathf.Abs(towardsDog) < dragon.maxHeadAngle, "the dog within the head's reach: " + towardsDog);
			Assert.InRange((dragon.head.rotation.eulerAngles.z - towardsDog + 540f) % 360f - 180f, -5f, 5f);
			var dropped = Player(run.Do("wait 0.6", "screen"));
			Assert.True(dropped.state != "SwingState" && dropped.x > 47f, dropped.ToString());
			Assert.True(Background(run.Do("screen")).parallax <= 6, "the parallax pieces left behind go");
			Assert.True(holder.anchor.position.y < holder.transform.position.y && !holder.GetComponent<TransformMover>().canMove);
			Assert.Equal(1, released);
			Animator animator = dragon.GetComponent<Animator>();
			Assert.Equal(0f, animator.GetLayerWeight(animator.GetLayerIndex("Attack Layer")));
			Assert.Contains("screens: Dashboard", run.WaitFor("screens: Dashboard", 10));
			Assert.Empty(Engine.Exceptions);
		}

		// The prototype slingshot: a click on any frame connects it, and a reconnection after its own release swings on from there.
		[Fact]
		public void ASlingshotTakesAClickOnAnyFrameAndSwingsOnFromWhereItReconnects()
		{
			GameRun run = new GameRun();
			var pivot = new GameObject("Pivot");
			GameObject sling = null;
			for (int i = 0; i < 6; i++)
			{
				if (sling != null)
					Object.Destroy(sling);
				sling = new GameObject("Sling");
				sling.transform.position = new Vector3(-2f, 0f, 0f);
				sling.AddComponent<Rigidbody2D>();
				OvershootBehaviour behaviour = sling.AddComponent<OvershootBehaviour>();
				behaviour.pivotTransform = pivot.transform;
				behaviour.autoDisconnect = true;
				run.Do("wait 0.05", "key Mouse0", "wait 0.02");
				Assert.True(sling.GetComponent<Rigidbody2D>().gravityScale == 0f, "the click on frame " + Time.frameCount + " connects");
			}
			run.Do("wait 1");
			Assert.Equal(1f, sling.GetComponent<Rigidbody2D>().gravityScale);
			Vector3 released = sling.transform.position;
			run.Do("key Mouse0", "wait 0.02");
			Assert.True(Vector3.Distance(released, sling.transform.position) < 0.5f, released + " then " + sling.transform.position);
		}

		static (float from, float to, int parallax) Background(string screen)
		{
			Match m = Regex.Match(screen, @"background: \d+ pieces from x (-?[\d.]+) to (-?[\d.]+), parallax (\d+)");
			Assert.True(m.Success, screen);
			return (float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), int.Parse(m.Groups[3].Value));
		}

		[Fact]
		public void TheBackgroundFillsTheLevelMapAndScrollsWithTheGameAndTheFpsLineShows()
		{
			var run = new GameRun();
			Assert.Contains("background: 3 pieces from x -5.9 to 4.1", run.Do("click PlayButton", "click WorldButton", "screen"));
			string start = run.Do("click LevelButton(Clone)#1", "click StartLevelButton", "wait 1", "key Space", "screen");
			Assert.Contains("label FPS: 60.0 FPS", start);
			var before = Background(start);
			var after = Background(run.Do("wait 3", "screen"));
			Assert.True(after.from > before.from && after.to > before.to && after.parallax > before.parallax, before + " then " + after);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
