using System.Collections.Generic;
using System.Reflection;
using Assets.GO_behaviors;
using UnityEngine;
using UnityStandIn;

namespace GameHost
{
	// World 1's "Pickups" level: coins, an unbreakable focus pickup (traps slowed), a treasure hunter pickup (the coins
	// after it drawn in), a fake coin, a primal hunter pickup (a faster run), the chalice (world 1's rare collectible),
	// a gap to hop and the gate; each through its spawner. Plus the in-run coin counter and the stored score's label.
	public static partial class Scenes
	{
		static partial void GamePickups(GameSceneParts parts)
		{
			parts.Spawnable(CustomItemType.UnbreakableFocusBonus, CustomItemType.UnbreakableFocusBonus, Pickup<UnbreakableFocusBehaviour>("Unbreakable focus", p => p.period = 0.5f));
			parts.Spawner<PowerupManager>(CustomItemType.UnbreakableFocusBonus, Prefs.POOL_BONUSES, s => { s.spawnOffsetX = 1f; s.despawnOffsetX = 1f; s.despawnOffsetY = 4f; });
			parts.Spawnable(CustomItemType.PrimalHunterBonus, CustomItemType.PrimalHunterBonus, Pickup<PrimalHunterBehaviour>("Primal hunter", p => p.period = 0.5f));
			parts.Spawner<PowerupManager>(CustomItemType.PrimalHunterBonus, Prefs.POOL_BONUSES, s => { s.spawnOffsetX = 1f; s.despawnOffsetX = 1f; s.despawnOffsetY = 4f; });
			parts.Spawnable(CustomItemType.FakeCoin, CustomItemType.FakeCoin, Pickup<FakeCoinBehaviour>("Fake coin"));
			parts.Spawner<PowerupManager>(CustomItemType.FakeCoin, Prefs.POOL_BONUSES, s => { s.spawnOffsetX = 1f; s.despawnOffsetX = 1f; s.despawnOffsetY = 4f; });

			// World 1's rare collectible is the chalice: its sub-collection comes first in the Ice world's spawnables (the
			// first of a type wins), while the Jungle world keeps the list as it stands (the gem).
			CustomItemInfo jungle = parts.gameManager.spawnableCollection.collection.Find(info => info.type == CustomItemType.JungleWorld);
			jungle.item = Add<CustomCollection>(Obj("Jungle spawnables", parts.root), c => c.collection = new List<CustomItemInfo>(parts.spawnables.collection));
			var chalice = parts.spawnables.gameObject.AddComponent<CustomPrefabCollection>();
			chalice.collection = new List<PrefabItemInfo> { new PrefabItemInfo { type = CustomItemType.Default, item = Pickup<ChaliceBehaviour>("Chalice") } };
			parts.spawnables.collection.Insert(0, new CustomItemInfo { type = CustomItemType.RareCollectible, item = chalice });

			GameObject gameScreen = parts.ui.gameScreen.gameObject;
			Add<CoinFieldUpdater>(Label("CoinCounter", gameScreen, "0").gameObject, c => c.type = ScoreType.CommonCollectable);
			Add<StoredScoreFieldUpdater>(parts.ui.dashboard.coinsCollected.gameObject, s => s.type = ScoreType.CommonCollectable);

			if (!parts.levelsFresh)
				return;
			GameObject level = parts.iceLevels[3];
			parts.Ground(level, 2f, 38f);
			parts.Ground(level, 40f, 46f);
			foreach (float x in new[] { 4f, 6f, 20f, 22f, 24f })
				parts.Point<SpawnPoint>(level, "Coin", CustomItemType.Coin, x, 0.5f);
			parts.Point<BonusSpawnPoint>(level, "Unbreakable focus", CustomItemType.UnbreakableFocusBonus, 9f, 0.5f, p => p.subtype = CustomItemType.UnbreakableFocusBonus);
			parts.Point<BonusSpawnPoint>(level, "Treasure hunter", CustomItemType.TreasureHunterBonus, 14f, 0.5f, p => p.subtype = CustomItemType.TreasureHunterBonus);
			parts.Point<BonusSpawnPoint>(level, "Fake coin", CustomItemType.FakeCoin, 28f, 0.5f, p => p.subtype = CustomItemType.FakeCoin);
			parts.Point<BonusSpawnPoint>(level, "Primal hunter", CustomItemType.PrimalHunterBonus, 31f, 0.5f, p => p.subtype = CustomItemType.PrimalHunterBonus);
			parts.Point<BonusSpawnPoint>(level, "Chalice", CustomItemType.RareCollectible, 34f, 0.5f, p => p.subtype = CustomItemType.RareCollectible);
			Child(level, "CompleteGate").transform.position = new Vector3(45f, 1f, 0f);
		}

		// A bonus: a trigger circle on the Bonus layer with its behaviour, its collect effect (instantiated, so it
		// switches itself off when done) and its sound.
		static GameObject Pickup<T>(string name, System.Action<T> set = null) where T : BonusBehaviour
		{
			GameObject go = Engine.Prefab(name);
			go.layer = Layer(PhysicalLayers.BONUS);
			Add<CircleCollider2D>(go, c => { c.isTrigger = true; c.radius = 0.3f; });
			T bonus = Add(go, set);
			bonus.effect = Effect(name + " effect", false);
			bonus.soundManager = Sounds(go, new[] { PlaylistType.Destroy });
			return go;
		}

		// A visual effect: particles that play once; CFX_AutoDespawn takes it away when they are done, back to the
		// visual-effects pool if it came from there, else off.
		static GameObject Effect(string name, bool pooled = true)
		{
			GameObject go = Engine.Prefab(name);
			go.AddComponent<ParticleSystem>();
			Add<CFX_AutoDespawn>(go, a => a.OnlyDeactivate = !pooled);
			return go;
		}

		// The death effect drops the run's coins as particles.
		static GameObject DeathEffect()
		{
			GameObject go = Effect("Death effect");
			typeof(DropCoinsEffect).GetField("ParticleEmmiter", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(go.AddComponent<DropCoinsEffect>(), go.GetComponent<ParticleSystem>());
			return go;
		}
	}
}
