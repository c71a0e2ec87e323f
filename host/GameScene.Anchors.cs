using System.Collections.Generic;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;
using UnityStandIn;

namespace GameHost
{
	// World 1's "Anchors" level: ground to x 20, an overshoot anchor over the gap, ground 25-43, a dragon flying ahead with
	// an anchor from x 40, ground from 50, the gate at 66; plus the scene's parallax layer.
	public static partial class Scenes
	{
		static partial void GameAnchors(GameSceneParts parts)
		{
			parts.Spawnable(CustomItemType.OvershootAnchor, CustomItemType.OvershootAnchor, AnchorPrefab<OvershootAnchor>("Overshoot anchor"));
			parts.Spawner<OvershootAnchorManager>(CustomItemType.OvershootAnchor, "Anchors", s => { s.spawnOffsetX = 2f; s.despawnOffsetX = 2f; s.despawnOffsetY = 4f; });
			parts.Spawnable(CustomItemType.AnchorHolder, CustomItemType.AnchorHolder, AnchorHolderPrefab());
			parts.Spawner<MovingAnchorManager>(CustomItemType.AnchorHolder, "Anchors", s => { s.spawnOffsetX = 2f; s.despawnOffsetX = 2f; s.despawnOffsetY = 4f; });

			GameObject level = parts.iceLevels[4];
			parts.Ground(level, 2f, 20f);
			for (int i = 0; i < 3; i++)
				parts.Point<SpawnPoint>(level, "Coin", CustomItemType.Coin, 6f + 2f * i, 0.5f);
			parts.Point<AnchorSpawnPoint>(level, "Overshoot anchor", CustomItemType.OvershootAnchor, 23f, 2.5f, p => p.subtype = CustomItemType.OvershootAnchor);
			parts.Ground(level, 25f, 43f);
			parts.Point<MovingAnchorSpawnPoint>(level, "Moving anchor", CustomItemType.AnchorHolder, 40f, 3f);
			parts.Ground(level, 50f, 68f);
			if (parts.levelsFresh)
				Child(level, "CompleteGate").transform.position = new Vector3(66f, 1f, 0f);

			Add<ParallaxManager>(Obj("Parallax", parts.root), p =>
			{
				p.target = parts.camera.transform;
				p.layers = new[] { new ParallaxLayer { layerObjects = new List<GameObject> { parts.prefab("Mist") }, manualSize = true, size = 6f, range = new Vector2(3f, 0f), layerType = CustomItemType.Midground } };
			});
		}

		// A background of one layer: blank pieces of a set width, from a pool made under poolParent, else from the Backgrounds pool.
		static BackgroundLayer[] BackgroundLayers(string world, GameObject poolParent = null)
		{
			SpawnPool pool = poolParent != null ? Add<SpawnPool>(Obj(Prefs.POOL_BACKGROUNDS, poolParent), p => p.poolName = Prefs.POOL_BACKGROUNDS) : null;
			return new[] { new BackgroundLayer { name = world + " hills", layerObjects = new List<GameObject> { Engine.Prefab(world + " hill") }, manualSize = true, size = 4f, pool = pool } };
		}

		// A dragon (its head turns to the player, its drop state lets the anchor go) flying ahead with an anchor to swing on.
		static GameObject AnchorHolderPrefab()
		{
			GameObject go = AnchorPrefab<AnchorHolderBehaviour>("Anchor holder");
			Add<TransformMover>(go, m => { m.canMove = true; m.speed = 1f; });
			GameObject dragon = Part("Dragon", go);
			dragon.transform.localPosition = new Vector3(0f, 1f, 0f);
			Animator animator = dragon.AddComponent<Animator>();
			Engine.AnimatorState(animator, "Drop", 0.3f, new DropGlobeStateBehaviour());
			Engine.AnimatorLayers(animator, "Attack Layer", "Drop Layer");
			GameObject head = Part("Dragon head", dragon);
			head.transform.localPosition = new Vector3(0.8f, 0f, 0f);
			Add<CircleCollider2D>(head, c => { c.isTrigger = true; c.enabled = false; });
			head.AddComponent<SkeletonUtilityBone>();
			GameObject orb = Part("Anchor orb", go);
			orb.AddComponent<Rigidbody2D>().isKinematic = true;
			AnchorHolderBehaviour holder = go.GetComponent<AnchorHolderBehaviour>();
			holder.holder = Add<DragonAnimationManager>(dragon, d => d.head = head.transform);
			holder.anchor = orb.transform;
			holder.connectPoint = orb.transform;
			holder.holdTime = 1.5f;
			return go;
		}
	}
}
