using UnityEngine;
using UnityStandIn;

namespace GameHost
{
	// World 1's "Projectiles" level: five projectile triggers (each a renderer, so that it re-arms when it comes into view
	// again) that arm their spawn points in the PreloadedProjectileManager: bats at 6 (one curls up, lethal), a debuff
	// projectile at 16 whose hit splats the camera (CameraEffectsManager), a safe one at 26, an assist at 36, a prespawned
	// arrow above x 55.5 at 46 that drops; the gate at 64.
	public static partial class Scenes
	{
		// The projectile subtypes (the enum names none of these kinds): the spawn points' subType picks the prefab.
		const CustomItemType BatProjectile = CustomItemType.Easy, DebuffProjectile = CustomItemType.Normal,
			SafeProjectile = CustomItemType.Hard, AssistProjectile = CustomItemType.Common;

		static partial void GameProjectiles(GameSceneParts parts)
		{
			GameObject bat = Projectile<BatProjectileBehaviour>(parts, "Bat", PlaylistType.Attack);
			// a second collider, always a trigger: it still meets the player once the first turns solid on a lethal bat
			Add<CircleCollider2D>(bat, c => { c.isTrigger = true; c.radius = 0.2f; });
			Engine.AnimatorState(bat.AddComponent<Animator>(), "Shoot", 10f);
			bat.GetComponent<BatProjectileBehaviour>().animatedBody = bat.AddComponent<ProjectileAnimationManger>();
			parts.Spawnable(CustomItemType.Projectile, BatProjectile, bat);
			parts.Spawnable(CustomItemType.Projectile, DebuffProjectile, Projectile<DebuffProjectileBehaviour>(parts, "Debuff projectile"));
			GameObject safe = Projectile<SafeProjectileBehaviour>(parts, "Safe projectile");
			Add<ObstacleChecker>(safe, o => o.obstacleLayers = 1 << Layer(PhysicalLayers.PLAYER));
			parts.Spawnable(CustomItemType.Projectile, SafeProjectile, safe);
			GameObject assist = Projectile<AssistProjectileBehaviour>(parts, "Assist projectile");
			Add<ObstacleChecker>(assist, o => o.obstacleLayers = 1 << Layer(PhysicalLayers.PLAYER));
			parts.Spawnable(CustomItemType.Projectile, AssistProjectile, assist);

			GameObject splat = parts.prefab("Splat");
			splat.AddComponent<SpriteRenderer>();
			splat.AddComponent<Holoville.HOTween.HOTweenComponent>();
			Add<SplatBehaviour>(splat, s => s.fadeTime = 1f);
			Add<CameraEffectsManager>(Obj("CameraEffects", parts.camera.gameObject), c =>
			{
				c.poolName = PoolName.VISUAL_EFFECTS;
				c.vfxPrefabs = new[] { splat.transform };
				c.safeDist = 1f;
			});

			if (!parts.levelsFresh)
				return;
			GameObject level = parts.iceLevels[1];
			parts.Ground(level, 2f, 68f);
			foreach (float x in new[] { 4f, 12f, 22f, 32f, 42f, 52f })
				parts.Point<SpawnPoint>(level, "Coin", CustomItemType.Coin, x, 0.5f);
			ProjectileTrigger(parts, level, "bats", 6f);
			parts.Point<BatProjectileSpawnPoint>(level, "Bat", CustomItemType.Projectile, 7f, 0.5f, p => { Shot(p, "bats", BatProjectile, 0f); p.lethalChance = 0f; });
			parts.Point<BatProjectileSpawnPoint>(level, "Curled bat", CustomItemType.Projectile, 7f, 0.5f, p => { Shot(p, "bats", BatProjectile, 0.3f); p.lethalChance = 1f; });
			ProjectileTrigger(parts, level, "debuff", 16f);
			parts.Point<ProjectileSpawnPoint>(level, "Debuff", CustomItemType.Projectile, 17f, 0.5f, p => Shot(p, "debuff", DebuffProjectile, 0f));
			ProjectileTrigger(parts, level, "safe", 26f);
			parts.Point<ProjectileSpawnPoint>(level, "Safe", CustomItemType.Projectile, 27f, 0.5f, p => Shot(p, "safe", SafeProjectile, 0f));
			ProjectileTrigger(parts, level, "assist", 36f);
			parts.Point<AssistProjectileSpawnPoint>(level, "Assist", CustomItemType.Projectile, 37f, 0.5f, p => { Shot(p, "assist", AssistProjectile, 0f); p.spawnSide = Sides.right; });
			ProjectileTrigger(parts, level, "drop", 46f);
			parts.Point<PrespawnedProjectileSpawnPoint>(level, "Hanging arrow", CustomItemType.Projectile, 55.5f, 5f, p =>
			{
				Shot(p, "drop", CustomItemType.Default, 2.5f);
				p.direction = ProjectileSpawnDirection.Vertical;
			});
			Child(level, "CompleteGate").transform.position = new Vector3(64f, 1f, 0f);
		}

		// A projectile on the Trap layer that hits the Player layer, with the sounds its code plays.
		static GameObject Projectile<T>(GameSceneParts parts, string name, params PlaylistType[] more) where T : ProjectileBehaviour
		{
			GameObject go = parts.prefab(name);
			go.layer = Layer(PhysicalLayers.TRAP);
			Add<CircleCollider2D>(go, c => { c.isTrigger = true; c.radius = 0.2f; });
			Add<Rigidbody2D>(go, r => r.isKinematic = true);
			Add<DamageListener>(go);
			var sounds = new System.Collections.Generic.List<PlaylistType> { PlaylistType.Idle, PlaylistType.Move, PlaylistType.Destroy };
			sounds.AddRange(more);
			Add<T>(go, p => p.soundManager = Sounds(go, sounds.ToArray()));
			return go;
		}

		static void Shot(ProjectileSpawnPoint point, string id, CustomItemType subType, float delay)
		{
			point.id = id;
			point.subType = subType;
			point.direction = ProjectileSpawnDirection.Horizontal;
			point.delay = delay;
			point.speed = 5f;
		}

		// A trigger that sends its id when the player runs into it; its renderer tells it when it comes into view.
		static void ProjectileTrigger(GameSceneParts parts, GameObject level, string id, float x)
		{
			GameObject trigger = parts.part("Projectile trigger", level);
			trigger.transform.position = new Vector3(x, 1f, 0f);
			Add<BoxCollider2D>(trigger, b => { b.isTrigger = true; b.size = new Vector2(0.5f, 4f); });
			Engine.RendererSize(trigger.AddComponent<SpriteRenderer>(), new Vector2(0.5f, 4f));
			Add<ProjectileTrigger>(trigger, t => t.id = id);
		}
	}
}
