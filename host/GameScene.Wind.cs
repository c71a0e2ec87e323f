using UnityEngine;
using UnityStandIn;

namespace GameHost
{
	// World 1's "Wind and slides" level: ground to x 10, a wind gate that blows the player up and over the pit 10-18,
	// ground 18-30 with a gate turned upright at x 26 that sucks the player in from 22, a slide from 30 down to y -2 at 38, ground there, the gate at 44.
	public static partial class Scenes
	{
		static partial void GameWindAndSlides(GameSceneParts parts)
		{
			parts.Spawnable(CustomItemType.WindGate, CustomItemType.WindBlowRight, WindGate(parts, "Wind blow", 8f, 6f));
			parts.Spawnable(CustomItemType.WindGate, CustomItemType.WindSuckRight, WindGate(parts, "Wind suck", 6f, 4f));
			parts.Spawner<WindGateSpawnManager>(CustomItemType.WindGate, "Wind gates", s => { s.spawnOffsetX = 4f; s.despawnOffsetX = 4f; s.despawnOffsetY = 4f; });
			GameObject slide = Slope("Slide", 8f, -2f);
			slide.transform.GetChild(0).gameObject.layer = Layer(PhysicalLayers.SLIDE);
			parts.Spawnable(CustomItemType.Slide, CustomItemType.Down14, slide);
			parts.Spawner<SlidesManager>(CustomItemType.Slide, "Slides", s => { s.spawnOffsetX = 4f; s.despawnOffsetX = 8f; s.despawnOffsetY = 4f; });

			if (!parts.levelsFresh)
				return;
			GameObject level = parts.iceLevels[6];
			parts.Ground(level, 2f, 10f);
			for (int i = 0; i < 3; i++)
				parts.Point<SpawnPoint>(level, "Coin", CustomItemType.Coin, 4f + 2f * i, 0.5f);
			parts.Point<WindGateSpawnPoint>(level, "Wind blow", CustomItemType.WindGate, 14f, 0f, p =>
			{
				p.gateType = CustomItemType.WindBlowRight;
				p.direction = new Vector2(1f, 2.5f);
				p.horizontalSpeed = 3f;
				p.verticalSpeed = 2f;
				p.verticalDamping = 0.5f;
			});
			parts.Ground(level, 18f, 30f);
			parts.Point<WindGateSpawnPoint>(level, "Wind suck", CustomItemType.WindGate, 26f, 0f, p =>
			{
				p.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
				p.gateType = CustomItemType.WindSuckRight;
				p.direction = new Vector2(0.5f, 0f);
				p.horizontalSpeed = 2f;
				p.verticalSpeed = 2f;
				p.verticalDamping = 0.5f;
			});
			parts.Point<SlidesSpawnPoint>(level, "Slide", CustomItemType.Slide, 30f, 0f, p => p.slideType = CustomItemType.Down14);
			for (float x = 38.5f; x < 46f; x++)
				Tile(parts, level, CustomItemType.Platfrom_Top, x, -2f);
			parts.Point<SpawnPoint>(level, "Coin", CustomItemType.Coin, 41f, -1.5f);
			Child(level, "CompleteGate").transform.position = new Vector3(44f, -1f, 0f);
		}

		// A wind gate: a trigger of that width and height standing on its floor line (its point's x axis, turned with the point).
		static GameObject WindGate(GameSceneParts parts, string name, float width, float height)
		{
			GameObject go = parts.prefab(name);
			Add<BoxCollider2D>(go, b => { b.isTrigger = true; b.size = new Vector2(width, height); b.offset = new Vector2(0f, height / 2f); });
			Add<WindGateBehaviour>(go, w => w.center = go.transform);
			return go;
		}
	}
}
