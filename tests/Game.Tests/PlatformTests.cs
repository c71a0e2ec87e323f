using UnityEngine;
using UnityStandIn;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	// World 1's "Platforms" level (slopes to flat ice at y -1, an ice block at 23, a toggle block at 27, the switch at 30 and
	// its bridge over 32-36, a sliding gate at 39, a collapsing platform over 42-50 above a floor at y -2, a turtle in the
	// water 64-70, a call at 73 for a turtle swimming in over 76-84), its "Wind and slides" level, and the bot on tiles.
	public class PlatformTests
	{
		// Runs the game a quarter second at a time until the player's (state, x, y) meets the condition, at most 20 s.
		static (string state, float x, float y, int coins, float durability) Until(GameRun run, System.Func<(string state, float x, float y, int coins, float durability), bool> condition)
		{
			var player = Player(run.Do("screen"));
			for (int i = 0; i < 80 && !condition(player); i++)
				player = Player(run.Do("wait 0.25", "screen"));
			Assert.True(condition(player), "not met by " + player);
			return player;
		}

		[Fact]
		public void ThePlayerSkatesTheIceSwitchesTheBridgeFallsThroughTheCollapsingPlatformAndRidesBothTurtles()
		{
			GameRun run = GameRun.AtIceLevel("Platforms");
			run.Do("key Space");
			Assert.Equal(-0.5f, Until(run, p => p.x > 15f).y);
			Until(run, p => p.x > 22f);
			Assert.True(Player(run.Do("wait 1", "screen")).x < 22.5f, "held by the ice block");
			run.Do("key Space");
			Until(run, p => p.x > 25f);
			// the toggle block's switch sound plays when it comes or goes, not every frame
			Assert.True(run.Do("wait 0.5", "screen").Split("Audio carrier=Switch").Length <= 3);
			TriggeredTrapBehaviour bridge = Object.FindObjectOfType<TriggeredTrapBehaviour>();
			Assert.False(bridge.toggled);
			Assert.Equal(0.5f, Until(run, p => p.x > 33f).y);
			Assert.True(bridge.toggled);
			Until(run, p => p.x > 40f);
			Assert.False(Object.FindObjectOfType<ToggleSlidingBehaviour>().stateOn.GetComponent<Rigidbody2D>().isKinematic, "the sliding gate passed falls");

			var falling = Until(run, p => p.state == "FreeFallState");
			Assert.True(falling.x > 46f && falling.x < 50f && falling.y < 0.5f, "through the platform: " + falling);
			Assert.True(Object.FindObjectOfType<CollapsingBehavior>().GetComponent<Collider2D>().isTrigger);

			var boarded = Until(run, p => p.state == "IdleState");
			var carried = Player(run.Do("wait 2", "screen"));
			Assert.True(boarded.x < 65f && carried.state == "IdleState" && carried.x - boarded.x > 3f, boarded + " then " + carried);
			Assert.Equal("IdleState", Player(run.Do("wait 1.5", "screen")).state);
			Assert.True(Object.FindObjectOfType<TurtleCollapsingBehaviour>().GetComponent<Collider2D>().isTrigger, "sunk after its assist time");
			run.Do("key Space");
			Until(run, p => p.state == "FreeRunState");
			var swimming = Until(run, p => p.state == "IdleState");
			var swum = Player(run.Do("wait 1", "screen"));
			Assert.True(swimming.x > 75f && swum.state == "IdleState" && swum.x - swimming.x > 5f, swimming + " then " + swum);
			run.Do("wait 1", "key Space");
			Assert.Contains("screens: Dashboard", run.WaitFor("screens: Dashboard", 10));
			Assert.Empty(Engine.Exceptions);
		}

		// The prototype body falling past a wall just ahead of it steps back from the wall.
		[Fact]
		public void AFallingBodyStepsBackFromAWallAhead()
		{
			GameRun run = new GameRun();
			int solid = LayerMask.NameToLayer(PhysicalLayers.SOLID);
			var wall = new GameObject("Wall") { layer = solid };
			wall.AddComponent<BoxCollider2D>().size = new Vector2(1f, 40f);
			wall.transform.position = new Vector3(1.03f, 0f, 0f);
			var body = new GameObject("Body") { layer = LayerMask.NameToLayer(PhysicalLayers.PLAYER) };
			body.AddComponent<CircleCollider2D>().radius = 0.5f;
			body.AddComponent<PlatformerBody>().groundLayers = 1 << solid;
			run.Do("wait 0.5");
			Assert.True(body.transform.position.x < -0.02f, "held against the wall at " + body.transform.position);
		}

		[Fact]
		public void AWindGateBlowsThePlayerOverThePitAnotherSucksItInAndTheSlideSpeedsItDown()
		{
			GameRun run = GameRun.AtIceLevel("Wind and slides");
			run.Do("key Space");
			var blown = Until(run, p => p.x > 14f);
			Assert.True(blown.state == "FreeFallState" && blown.y > 1.5f, "held up over the pit: " + blown);
			var drawn = Until(run, p => p.x > 21.5f);
			Assert.True(Player(run.Do("wait 0.5", "screen")).x - drawn.x > 2f, "sucked in faster than it runs (1.5 in 0.5 s)");
			var sliding = Until(run, p => p.x > 31f);
			var slid = Player(run.Do("wait 0.5", "screen"));
			Assert.True(slid.state == "FreeRunState" && slid.y < sliding.y - 0.5f && slid.x - sliding.x > 2f, sliding + " then " + slid);
			Assert.True(Object.FindObjectOfType<CustomPlatformerBody>().GetCollisionInfo().descendingSlope);
			Assert.Contains("screens: Dashboard", run.WaitFor("screens: Dashboard", 10));
			Assert.Empty(Engine.Exceptions);
		}
	}
}
