using UnityEngine;
using UnityStandIn;

namespace GameHost
{
	// World 1's "Platforms" level: ground to x 12, a slope down to flat ice at y -1 and back up by x 20, an ice block to hop
	// at 23, a toggle block at 27, a switch at 30 that turns on the bridge over 32-36, a sliding gate at 39, a collapsing
	// platform over 42-50 with a floor at y -2 under it and two slopes back up by 60, a turtle in the water 64-70, a
	// call at 71 for a turtle that swims in from the left and carries the player over the water 76-84, the gate at 92.
	public static partial class Scenes
	{
		static partial void GamePlatforms(GameSceneParts parts)
		{
			parts.Spawnable(CustomItemType.Platform, CustomItemType.Down26, Slope("Slope down", 2f, -1f));
			parts.Spawnable(CustomItemType.Platform, CustomItemType.Up26, Slope("Slope up", 2f, 1f));
			parts.Spawnable(CustomItemType.Platform, CustomItemType.FlatIce, Block("Flat ice", 1f));
			GameObject collapsing = Block("Collapsing platform", 8f);
			collapsing.AddComponent<Rigidbody2D>().isKinematic = true;
			collapsing.AddComponent<CollapsingBehavior>();
			parts.Spawnable(CustomItemType.Platform, CustomItemType.PlatfromSingleTop, collapsing);
			GameObject turtle = Turtle(parts);
			parts.Spawnable(CustomItemType.Platform, CustomItemType.PlatformHolder, turtle);
			parts.Spawnable(CustomItemType.Projectile, CustomItemType.AssistMovingPlatformHolder, turtle);

			parts.Spawnable(CustomItemType.ToggleTrap, CustomItemType.TogglePlatform, Bridge(parts));
			parts.Spawnable(CustomItemType.ToggleTrap, CustomItemType.ToggleBlock, ToggleWall<ToggleBlockBehaviour>(parts, "Toggle block"));
			ToggleSlidingBehaviour sliding = ToggleWall<ToggleSlidingBehaviour>(parts, "Sliding gate").GetComponent<ToggleSlidingBehaviour>();
			sliding.stateOn.AddComponent<Rigidbody2D>().isKinematic = true;
			sliding.slidingDirection = new Vector2(0f, -2f);
			sliding.slidingSpeed = 4f;
			parts.Spawnable(CustomItemType.ToggleTrap, CustomItemType.SlidingToggle, sliding.gameObject);

			GameObject ice = parts.prefab("Ice block");
			ice.layer = Layer(PhysicalLayers.FRAGILE);
			Add<BoxCollider2D>(ice, b => b.offset = new Vector2(0f, 0.5f));
			Add<DamageListener>(ice);
			Add<DestructableBehavior>(ice);
			parts.Spawnable(CustomItemType.FragileObstacle, CustomItemType.Default, ice);

			if (!parts.levelsFresh)
				return;
			GameObject level = parts.iceLevels[5];
			parts.Ground(level, 2f, 12f);
			for (int i = 0; i < 3; i++)
				parts.Point<SpawnPoint>(level, "Coin", CustomItemType.Coin, 4f + 2f * i, 0.5f);
			Tile(parts, level, CustomItemType.Down26, 12f, 0f);
			for (float x = 14.5f; x < 18f; x++)
				Tile(parts, level, CustomItemType.FlatIce, x, -1f);
			Tile(parts, level, CustomItemType.Up26, 18f, -1f);
			parts.Ground(level, 20f, 32f);
			parts.Point<FragileSpawnPoint>(level, "Ice block", CustomItemType.FragileObstacle, 23f, 0f, p => p.subType = CustomItemType.Default);
			parts.Point<ToggleSpawnPoint>(level, "Toggle block", CustomItemType.ToggleTrap, 27f, 0f, p => { p.subtype = CustomItemType.ToggleBlock; p.toggled = true; p.toggleTimeOut = 2f; });
			parts.Point<TrapTriggerSpawnPoint>(level, "Switch", CustomItemType.Checkpoint, 30f, 0f, p => { p.subType = CustomItemType.TrapTrigger; p.id = "bridge"; });
			parts.Point<ToggleSpawnPoint>(level, "Bridge", CustomItemType.ToggleTrap, 34f, 0f, p => { p.subtype = CustomItemType.TogglePlatform; p.id = "bridge"; });
			parts.Ground(level, 36f, 42f);
			parts.Point<ToggleSpawnPoint>(level, "Sliding gate", CustomItemType.ToggleTrap, 39f, 0f, p => { p.subtype = CustomItemType.SlidingToggle; p.toggled = true; p.toggleTimeOut = 1.5f; });
			Tile(parts, level, CustomItemType.PlatfromSingleTop, 46f, 0f);
			for (float x = 42.5f; x < 56f; x++)
				Tile(parts, level, CustomItemType.Platfrom_Top, x, -2f);
			Tile(parts, level, CustomItemType.Up26, 56f, -2f);
			Tile(parts, level, CustomItemType.Up26, 58f, -1f);
			parts.Ground(level, 60f, 64f);
			Tile(parts, level, CustomItemType.PlatformHolder, 64.5f, 0f).assistTime = 3f;
			parts.Ground(level, 70f, 76f);
			parts.Point<SpawnPoint>(level, "Coin", CustomItemType.Coin, 73f, 0.5f);
			GameObject call = parts.part("Turtle call", level);
			call.transform.position = new Vector3(73f, 1f, 0f);
			Add<BoxCollider2D>(call, b => { b.isTrigger = true; b.size = new Vector2(0.5f, 4f); });
			Add<ProjectileTrigger>(call, t => t.id = "turtle");
			parts.Point<MovingPlatformSpawnPoint>(level, "Swimming turtle", CustomItemType.Projectile, 76f, -0.2f, p =>
			{
				p.subType = CustomItemType.AssistMovingPlatformHolder;
				p.id = "turtle";
				p.speed = 7f;
				p.assistTime = 1.5f;
				p.spawnSide = Sides.left;
			});
			for (float x = 84.5f; x < 94f; x++)
				Tile(parts, level, CustomItemType.Platfrom_Top, x, -0.2f);
			Child(level, "CompleteGate").transform.position = new Vector3(92f, 1f, 0f);
		}

		// A platform spawn point of that platform type.
		static PlatformSpawnPoint Tile(GameSceneParts parts, GameObject level, CustomItemType type, float x, float y)
		{
			return parts.Point<PlatformSpawnPoint>(level, type.ToString(), CustomItemType.Platform, x, y, p => p.platformType = type);
		}

		// A slope from its point to (width, rise) from it: a turned block whose top edge runs along it.
		static GameObject Slope(string name, float width, float rise)
		{
			GameObject go = Engine.Prefab(name);
			GameObject surface = Block(name + " surface", Mathf.Sqrt(width * width + rise * rise));
			surface.transform.parent = go.transform;
			surface.transform.localPosition = new Vector3(width / 2f, rise / 2f, 0f);
			surface.transform.localRotation = Quaternion.Euler(0f, 0f, (float)System.Math.Atan2(rise, width) * Mathf.Rad2Deg);
			return go;
		}

		// A turtle in the water, its back at the point's height: it swims on when the player lands and sinks after its assist time.
		static GameObject Turtle(GameSceneParts parts)
		{
			GameObject go = Block("Turtle", 1f);
			go.AddComponent<Rigidbody2D>().isKinematic = true;
			Add<DamageListener>(go);
			Add<ProjectileBehaviour>(go, p => { p.speed = 2f; p.contactLayers = 0; });
			GameObject body = parts.part("Turtle body", go);
			Animator animator = body.AddComponent<Animator>();
			Engine.AnimatorState(animator, "Drop", 0.5f);
			Engine.AnimatorState(animator, "Attack", 0.3f);
			Engine.AnimatorLayers(animator, "Attack Layer");
			GameObject head = parts.part("Turtle head", body);
			head.transform.localPosition = new Vector3(0.5f, 0f, 0f);
			Add<TurtleCollapsingBehaviour>(go, t =>
			{
				t.direction = DirectionSign.Positive;
				t.scaleContainer = body.transform;
				t.turtle = Add<TurtleAnimationManager>(body, a => a.head = head.transform);
			});
			return go;
		}

		// A bridge over a 4-unit gap that a switch turns on and off.
		static GameObject Bridge(GameSceneParts parts)
		{
			GameObject go = parts.prefab("Bridge");
			Add<DamageListener>(go);
			Add<TriggeredTrapBehaviour>(go, t =>
			{
				t.stateOn = Block("Bridge deck", 4f);
				t.stateOn.transform.parent = go.transform;
				t.stateOff = parts.part("Bridge gone", go);
				t.animationManager = Toggler(go);
			});
			return go;
		}

		// A wall on the ground (its stateOn block, one unit wide and two high) of a toggle behaviour T.
		static GameObject ToggleWall<T>(GameSceneParts parts, string name) where T : ToggleBlockBehaviour
		{
			GameObject go = parts.prefab(name);
			Add<DamageListener>(go);
			GameObject wall = Block(name + " wall", 1f);
			wall.transform.parent = go.transform;
			wall.GetComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
			wall.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 1f);
			Add<T>(go, t => { t.stateOn = wall; t.stateOff = parts.part(name + " open", go); t.soundManager = Sounds(go, new[] { PlaylistType.SwitchOn, PlaylistType.SwitchOff, PlaylistType.Destroy }); });
			return go;
		}
	}
}
