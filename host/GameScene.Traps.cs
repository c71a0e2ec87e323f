/*
 * Builds World 1's trap prefabs and lays out the first ice level. GameTraps makes each trap,
 * registers it under a category and subtype with parts.Spawnable, and adds a pooled spawner for
 * the categories that need one. The layout's spawn points name the same category and subtype to
 * get their prefab. Triggers and traps pair by id: the ice floor and ice block share "1", the
 * plate and spike gate "gate 2", and the lever's "2" matches the icicle's 2. TrapsLayout runs
 * after all prefabs.
 */
using System.Collections.Generic;
using DataTransfer;
using UnityEngine;
using UnityStandIn;

namespace GameHost
{
	// World 1's Traps level: a snowdrift that slows the player; an ice floor whose touch drops a crushing ice block;
	// a pressure plate that turns off a spike gate; a lever whose touch drops an icicle; a checkpoint; an ice piston
	// (the unbreakable focus power slows it) and an ice mill; a checkpoint; an ice saw on its waypoints; a trigger
	// that sends ice shards; a checkpoint; thin ice that breaks under the player over a spike pit; the gate.
	public static partial class Scenes
	{
		static partial void GameTraps(GameSceneParts parts)
		{
			// Player layer bit mask, reused by the block, floor, lever and plate; a layer of 8
			// would give 256.
			int player = 1 << Layer(PhysicalLayers.PLAYER);

			GameObject drift = parts.prefab("Snowdrift");
			drift.layer = Layer(PhysicalLayers.TRAP);
			// The 3 by 0.4 box is raised by half its height, so it spans y 0 to 0.4 above the
			// drift's origin.
			Add<BoxCollider2D>(drift, b => { b.isTrigger = true; b.size = new Vector2(3f, 0.4f); b.offset = new Vector2(0f, 0.2f); });
			Add<Rigidbody2D>(drift);
			Add<DamageListener>(drift);
			Add<SlowDownTrap>(drift, s =>
			{
				s.force = 0.5f;
				s.animationManager = Toggler(drift);
				s.vfx = Effect("Snow puff");
				s.soundManager = Sounds(drift, new[] { PlaylistType.Idle, PlaylistType.Destroy });
			});
			// StaticTrap/SlowDownTrap is the pair the snowdrift point at x 8 asks for.
			parts.Spawnable(CustomItemType.StaticTrap, CustomItemType.SlowDownTrap, drift);

			GameObject icicle = parts.prefab("Icicle");
			icicle.layer = Layer(PhysicalLayers.TRAP);
			// Same raised pattern: 0.6 wide, spanning y 0 to 1.
			Add<BoxCollider2D>(icicle, b => { b.isTrigger = true; b.size = new Vector2(0.6f, 1f); b.offset = new Vector2(0f, 0.5f); });
			Add<Rigidbody2D>(icicle);
			Add<DamageListener>(icicle);
			GameObject sign = parts.prefab("Icicle warning");
			Animator signAnimator = sign.AddComponent<Animator>();
			foreach (string state in new[] { "Lethal", "Warning", "Safe" })
				Engine.AnimatorState(signAnimator, state, 0.5f);
			// The icicle waits for TrapTriggerStart, lands on the Solid layer and shows its sign
			// 0.5 above itself. The sign's WarningSignAnimationManager is added to the separate
			// sign prefab, which the trap only references.
			Add<DropTrapBehaviour>(icicle, d =>
			{
				d.listenEvent = DataType.TrapTriggerStart;
				d.groundLayer = 1 << Layer(PhysicalLayers.SOLID);
				d.warningSign = sign.AddComponent<WarningSignAnimationManager>();
				d.warningOffset = new Vector2(0f, 0.5f);
				d.soundManager = Sounds(icicle, new[] { PlaylistType.Idle, PlaylistType.Move, PlaylistType.Hit, PlaylistType.Destroy });
			});
			parts.Spawnable(CustomItemType.StaticTrap, CustomItemType.DropTrap, icicle);

			// the crushing ice block falls by its force (no gravity until it lands); thin ice breaks once stood on long enough;
			// both shatter alike
			GameObject shatter = Effect("Ice shatter");
			// Unlike the other traps, the block's collider is solid, 1 by 1 spanning y 0 to 1.
			GameObject block = parts.prefab("Ice block");
			block.layer = Layer(PhysicalLayers.TRAP);
			Add<BoxCollider2D>(block, b => { b.size = new Vector2(1f, 1f); b.offset = new Vector2(0f, 0.5f); });
			Add<Rigidbody2D>(block, r => { r.isKinematic = true; r.gravityScale = 0f; });
			Add<DamageListener>(block);
			Add<CrushingIceTrap>(block, c =>
			{
				c.contactLayers = player;
				c.force = 6f;
				c.destructDelay = 0.5f;
				c.destructionVFX = shatter;
				c.soundManager = Sounds(block, new[] { PlaylistType.Destroy });
			});
			// Thin ice goes on the Fragile layer rather than Trap.
			GameObject thinIce = Block("Thin ice", 6f);
			thinIce.layer = Layer(PhysicalLayers.FRAGILE);
			Add<DamageListener>(thinIce);
			Add<TimeBasedDestructable>(thinIce, t =>
			{
				t.destructDelay = 0.5f;
				t.destructionVFX = shatter;
				t.soundManager = Sounds(thinIce, new[] { PlaylistType.Destroy });
			});
			// Block and thin ice share the FragileObstacle category, so the one ObstacleManager
			// below serves both the block's TriggeredTrapSpawnPoint and the thin ice's
			// FragileSpawnPoint, told apart by subtype.
			parts.Spawnable(CustomItemType.FragileObstacle, CustomItemType.CrashingTrap, block);
			parts.Spawnable(CustomItemType.FragileObstacle, CustomItemType.FragileObstacle, thinIce);
			parts.Spawner<ObstacleManager>(CustomItemType.FragileObstacle, Prefs.POOL_OBSTACLES, s => { s.spawnOffsetX = 1f; s.despawnOffsetX = 1f; s.despawnOffsetY = 4f; });

			// the touchable triggers: an ice floor (its trigger zone above the solid floor) and a lever; a pressure plate
			GameObject floor = parts.prefab("Ice floor");
			// The trigger spans y 0 to 1 above the origin. The solid top, offset -0.5, spans y -1
			// to 0, so the player stands on the top's surface inside the trigger.
			Add<BoxCollider2D>(floor, b => { b.isTrigger = true; b.size = new Vector2(6f, 1f); b.offset = new Vector2(0f, 0.5f); });
			Add<Rigidbody2D>(floor, r => r.isKinematic = true);
			GameObject floorTop = parts.part("Ice floor top", floor);
			floorTop.layer = Layer(PhysicalLayers.SOLID);
			Add<BoxCollider2D>(floorTop, b => { b.size = new Vector2(6f, 1f); b.offset = new Vector2(0f, -0.5f); });
			Add<SpawnStrategy.StaticTrigger>(floor, t => { t.contactLayers = player; t.view = floorTop; });
			// The ice floor point at x 17 asks for this. At width 6 centred there, it spans x 14
			// to 20, exactly the gap between the two grounds.
			parts.Spawnable(CustomItemType.Platform, CustomItemType.TrapTrigger, floor);

			GameObject lever = parts.prefab("Ice lever");
			Add<BoxCollider2D>(lever, b => { b.isTrigger = true; b.size = new Vector2(0.5f, 4f); });
			Add<Rigidbody2D>(lever, r => r.isKinematic = true);
			Add<SpawnStrategy.AnimatedTrigger>(lever, t => { t.id = "2"; t.contactLayers = player; t.view = Toggler(lever); });
			GameObject plate = parts.prefab("Pressure plate");
			Add<BoxCollider2D>(plate, b => { b.isTrigger = true; b.size = new Vector2(1f, 0.3f); b.offset = new Vector2(0f, 0.15f); });
			Add<SuperTrapTriggerBehaviour>(plate, t => { t.id = "gate 2"; t.contactLayers = player; });
			// Lever and plate are both filed under Checkpoint. The TrapTriggerSpawnPoints at x 26
			// and 33 pick them by subtype ToggleTrap and DropTrap.
			parts.Spawnable(CustomItemType.Checkpoint, CustomItemType.DropTrap, lever);
			parts.Spawnable(CustomItemType.Checkpoint, CustomItemType.ToggleTrap, plate);
			// TriggeredTrapManager is only placed under the spawners root, with no spawnable or
			// spawner registration.
			Add<TriggeredTrapManager>(Obj("TriggeredTrapManager", parts.spawnersRoot));

			// the machines: a piston along its path, a mill turning its two spikes, a saw between waypoints
			GameObject piston = parts.prefab("Ice piston");
			GameObject path = parts.part("Piston path", piston);
			// The path's collider must be added first, because PathwaysTrapBehaviour's setup reads
			// it back through GetComponent as the piston's 0.2 by 2.8 track.
			Add<BoxCollider2D>(path, b => { b.isTrigger = true; b.size = new Vector2(0.2f, 2.8f); });
			Add<PathwaysTrapBehaviour>(piston, p => { p.trapObject = MachineSpikes(parts, "Piston spikes", piston); p.path = path.GetComponent<Collider2D>(); });
			GameObject mill = parts.prefab("Ice mill");
			Add<RotatingTrapBehaviour>(mill, r =>
			{
				// Two separate spike instances are placed 1.6 above and 1.6 below the mill's
				// centre, opposite each other.
				r.trapObjects = new List<TrapBehaviour> { MachineSpikes(parts, "Mill spikes", mill), MachineSpikes(parts, "Mill spikes", mill) };
				r.trapObjects[0].transform.localPosition = new Vector3(0f, 1.6f, 0f);
				r.trapObjects[1].transform.localPosition = new Vector3(0f, -1.6f, 0f);
				r.soundManager = Sounds(mill, new[] { PlaylistType.Move });
			});
			// Piston and mill share the PathwayTrap category and its single spawner; the points at
			// x 48 and 55 choose by subtype.
			parts.Spawnable(CustomItemType.PathwayTrap, CustomItemType.PathwayTrap, piston);
			parts.Spawnable(CustomItemType.PathwayTrap, CustomItemType.RotatingTrap, mill);
			parts.Spawner<PathaysTrapManager>(CustomItemType.PathwayTrap, Prefs.POOL_TRAPS, s => { s.spawnOffsetX = 1f; s.despawnOffsetX = 2f; s.despawnOffsetY = 4f; });
			GameObject saw = parts.prefab("Ice saw");
			Add<WaypointsTrapBehaviour>(saw, w => w.trapObject = MachineSpikes(parts, "Saw spikes", saw));
			parts.Spawnable(CustomItemType.WaypointsTrap, CustomItemType.WaypointsTrap, saw);
			parts.Spawner<WaypointsTrapManager>(CustomItemType.WaypointsTrap, Prefs.POOL_TRAPS, s => { s.spawnOffsetX = 1f; s.despawnOffsetX = 2f; s.despawnOffsetY = 4f; });

			// a trigger that has the projectile manager send ice shards from the screen's edge at its points' heights
			GameObject shard = parts.prefab("Ice shard");
			shard.layer = Layer(PhysicalLayers.TRAP);
			Add<CircleCollider2D>(shard, c => { c.isTrigger = true; c.radius = 0.2f; });
			Add<Rigidbody2D>(shard, r => r.isKinematic = true);
			Add<DamageListener>(shard);
			Add<ProjectileBehaviour>(shard, p => p.soundManager = Sounds(shard, new[] { PlaylistType.Idle, PlaylistType.Move, PlaylistType.Destroy }));
			GameObject alarm = parts.prefab("Shard warning");
			// The alarm is a 40 by 40 widget with a "!" label child. Its Marker3D, added below, is
			// the alarm prefab the manager gets.
			Add<UIWidget>(alarm, w => w.SetDimensions(40, 40));
			Add<UILabel>(parts.part("Shard warning sign", alarm), l => l.text = "!");
			parts.Spawnable(CustomItemType.TrapForTrigger, CustomItemType.TrapForTrigger, shard);
			// The returned manager is kept so the trigger spawner below can give it to triggers as
			// their listener.
			ProjectileManager shards = parts.Spawner<ProjectileManager>(CustomItemType.TrapForTrigger, Prefs.POOL_PROJECTILES, s =>
			{
				s.autoinit = true;
				s.gameScreen = parts.ui.gameScreen.gameObject;
				s.alarmPrefab = alarm.AddComponent<Marker3D>();
				s.spawnDelay = 0.5f;
				s.speed = 4f;
				s.despawnOffsetX = 1f;
				s.despawnOffsetY = 4f;
			});
			GameObject shardTrigger = parts.prefab("Shard trigger");
			Add<BoxCollider2D>(shardTrigger, b => { b.isTrigger = true; b.size = new Vector2(0.5f, 4f); });
			Add<ProjectileTriggerBehaviour>(shardTrigger);
			parts.Spawnable(CustomItemType.ProjectileTrigger, CustomItemType.ProjectileTrigger, shardTrigger);
			parts.Spawner<ProjectileTriggersManager>(CustomItemType.ProjectileTrigger, Prefs.POOL_TRAPS, s => { s.triggerListener = shards; s.despawnOffsetX = 1f; s.despawnOffsetY = 4f; });

			// The layout runs last, once every prefab and spawner it refers to exists.
			TrapsLayout(parts);
		}

		// Spikes that a machine moves and starts.
		static TrapBehaviour MachineSpikes(GameSceneParts parts, string name, GameObject machine)
		{
			// Spikes builds on a new child of the machine, and the TrapBehaviour is read back from
			// that child.
			TrapBehaviour spikes = Spikes(parts.part(name, machine)).GetComponent<TrapBehaviour>();
			spikes.autoInit = false;
			return spikes;
		}

		static void TrapsLayout(GameSceneParts parts)
		{
			// Prefab and spawner setup has already run; only the point layout is skipped when
			// levels are not fresh.
			if (!parts.levelsFresh)
				return;
			GameObject level = parts.iceLevels[0];
			// The ground leaves a 6-wide gap from 14 to 20, which the ice floor fills.
			parts.Ground(level, 2f, 14f);
			parts.Ground(level, 20f, 86f);
			parts.Point<StaticTrapSpawnPoint>(level, "Snowdrift", CustomItemType.StaticTrap, 8f, 0f, p => p.subtype = CustomItemType.SlowDownTrap);
			parts.Point<TriggerPlatformSpawnPoint>(level, "Ice floor", CustomItemType.Platform, 17f, 0f, p => { p.platformType = CustomItemType.TrapTrigger; p.id = "1"; });
			// The block hangs 4 up at 17.5, sharing id "1" with the ice floor under it.
			parts.Point<TriggeredTrapSpawnPoint>(level, "Ice block", CustomItemType.FragileObstacle, 17.5f, 4f, p => { p.subType = CustomItemType.CrashingTrap; p.id = "1"; });
			parts.Point<TrapTriggerSpawnPoint>(level, "Pressure plate", CustomItemType.Checkpoint, 26f, 0f, p => p.subType = CustomItemType.ToggleTrap);
			// The gate starts toggled and shares "gate 2" with the plate at x 26.
			parts.Point<ToggleSpawnPoint>(level, "Spike gate", CustomItemType.ToggleTrap, 29f, 0f, p => { p.subtype = CustomItemType.ToggleTrap; p.id = "gate 2"; p.toggled = true; });
			parts.Point<TrapTriggerSpawnPoint>(level, "Ice lever", CustomItemType.Checkpoint, 33f, 1f, p => p.subType = CustomItemType.DropTrap);
			// The icicle's numeric id 2 pairs with the lever's "2", and it drops after 0.2.
			parts.Point<DropTrapSpawnPoint>(level, "Icicle", CustomItemType.StaticTrap, 37f, 3.5f, p => { p.subtype = CustomItemType.DropTrap; p.id = 2; p.dropDelay = 0.2f; });
			parts.Point<SaveSpawnPoint>(level, "Checkpoint", CustomItemType.Checkpoint, 42f, 0.5f);
			parts.Point<PathwaysSpawnPoint>(level, "Ice piston", CustomItemType.PathwayTrap, 48f, 1.5f, p => p.subtype = CustomItemType.PathwayTrap);
			parts.Point<PathwaysSpawnPoint>(level, "Ice mill", CustomItemType.PathwayTrap, 55f, 2f, p => p.subtype = CustomItemType.RotatingTrap);
			// Point returns the spawn point, so its waypoints can be attached afterwards.
			WaypointsTrapSpawnPoint saw = parts.Point<WaypointsTrapSpawnPoint>(level, "Ice saw", CustomItemType.WaypointsTrap, 65f, 3f, p => { p.subType = CustomItemType.WaypointsTrap; p.speed = 3f; });
			// The saw runs between (64, 3) and (66, 0.3), with its point at (65, 3).
			saw.wayPoints = new List<Transform> { Waypoint(parts, saw, 64f, 3f), Waypoint(parts, saw, 66f, 0.3f) };
			parts.Point<SaveSpawnPoint>(level, "Checkpoint", CustomItemType.Checkpoint, 68f, 0.5f);
			TriggerSpawnPoint trigger = parts.Point<TriggerSpawnPoint>(level, "Shard trigger", CustomItemType.ProjectileTrigger, 70f, 1f);
			// The trigger at x 70 holds the transform of one shard point at x 74, y 0.5.
			trigger.spawnPoints = new[] { parts.Point<ProjectileSpawnPoint>(level, "Shard", CustomItemType.TrapForTrigger, 74f, 0.5f, p => p.direction = ProjectileSpawnDirection.Horizontal).transform };
			parts.Point<SaveSpawnPoint>(level, "Checkpoint", CustomItemType.Checkpoint, 84f, 0.5f);
			// from x 86 thin ice over a pit one lower, with spikes that hurt only whom they get well inside
			for (float x = 86.5f; x < 104f; x++)
				parts.Point<PlatformSpawnPoint>(level, "Platform", CustomItemType.Platform, x, -1f, p => p.platformType = CustomItemType.Platfrom_Top);
			parts.Point<FragileSpawnPoint>(level, "Thin ice", CustomItemType.FragileObstacle, 89f, 0f, p => p.subType = CustomItemType.FragileObstacle);
			GameObject pit = parts.part("Spike pit", level);
			// The 4 by 0.6 pit collider, raised 0.3, spans x 88 to 92 and y -1 to -0.4, under the
			// thin ice at 89.
			pit.transform.position = new Vector3(90f, -1f, 0f);
			pit.layer = Layer(PhysicalLayers.TRAP);
			Add<BoxCollider2D>(pit, b => { b.isTrigger = true; b.size = new Vector2(4f, 0.6f); b.offset = new Vector2(0f, 0.3f); });
			pit.AddComponent<PushForwardTrap>();
			foreach (float x in new[] { 4f, 12f, 24f, 45f, 63f, 80f })
				parts.Point<SpawnPoint>(level, "Coin", CustomItemType.Coin, x, 0.5f);
			// The gate stands at x 100, on the tiles past the pit.
			Child(level, "CompleteGate").transform.position = new Vector3(100f, 0f, 0f);
		}

		static Transform Waypoint(GameSceneParts parts, SpawnPoint point, float x, float y)
		{
			// The waypoint is made a child of the saw's spawn point and then placed at the given
			// world position.
			GameObject go = parts.part("Waypoint", point.gameObject);
			go.transform.position = new Vector3(x, y, 0f);
			return go.transform;
		}
	}
}
