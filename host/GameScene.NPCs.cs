using System;
using UnityEngine;
using UnityStandIn;

namespace GameHost
{
	// World 1's "NPCs" level: a melee NPC patrolling a ledge at 12 (PatrolState, IdleState at each end), a melee NPC that
	// lunges from guard at 24 (LungeState), a watchman at 38 that charges (EnforceState) and a ranger at 54 that shoots
	// (ShootingState), each after its guard (GuardState) saw the player and idled; the gate at 64.
	public static partial class Scenes
	{
		static partial void GameNPCs(GameSceneParts parts)
		{
			GameObject sign = parts.prefab("Warning sign");
			Animator signAnimator = sign.AddComponent<Animator>();
			foreach (string state in new[] { "Lethal", "Warning", "Safe" })
				Engine.AnimatorState(signAnimator, state, 10f);
			sign.AddComponent<WarningSignAnimationManager>();

			parts.Spawnable(CustomItemType.NPC, CustomItemType.NPCPatrol, Npc<NPCBehaviourMelee>(parts, "Patrol", typeof(NPCLogic.PatrolState), null, n => n.patrolRange = 2f));
			parts.Spawnable(CustomItemType.NPC, CustomItemType.NPCLunge, Npc<NPCBehaviourMelee>(parts, "Lunger", typeof(NPCLogic.GuardState), typeof(NPCLogic.LungeState), n => n.warningSign = sign.GetComponent<WarningSignAnimationManager>()));
			parts.Spawnable(CustomItemType.NPC, CustomItemType.NPCEnforcer, Npc<NPCBehaviourWatchman>(parts, "Watchman", typeof(NPCLogic.GuardState), typeof(NPCLogic.EnforceState), n => n.warningSign = sign.GetComponent<WarningSignAnimationManager>()));
			GameObject shot = Projectile<ProjectileBehaviour>(parts, "Ranger shot");
			parts.Spawnable(CustomItemType.NPC, CustomItemType.NPCRanger, Npc<NPCBehaviourRange>(parts, "Ranger", typeof(NPCLogic.GuardState), typeof(NPCLogic.ShootingState), n =>
			{
				n.warningSign = sign.GetComponent<WarningSignAnimationManager>();
				n.projectile = shot;
				n.projectileSpawnPoint = parts.part("Muzzle", n.gameObject).transform;
				n.projectileSpawnPoint.localPosition = new Vector3(-0.5f, 0.5f, 0f);
			}));

			if (!parts.levelsFresh)
				return;
			GameObject level = parts.iceLevels[2];
			parts.Ground(level, 2f, 68f);
			for (float x = 9.5f; x < 15f; x++)
				Tile(parts, level, CustomItemType.Platfrom_Top, x, 2.5f);
			foreach (float x in new[] { 4f, 18f, 30f, 46f, 60f })
				parts.Point<SpawnPoint>(level, "Coin", CustomItemType.Coin, x, 0.5f);
			parts.Point<NPCSpawnPoint>(level, "Patrol", CustomItemType.NPC, 12f, 2.5f, p =>
			{
				p.subtype = CustomItemType.NPCPatrol;
				p.patrolPoint = p.transform;
				p.patrolRange = 2f;
				p.idleDelay = 0.5f;
			});
			parts.Point<NPCSpawnPoint>(level, "Lunger", CustomItemType.NPC, 24f, 0f, p => Guard(p, CustomItemType.NPCLunge, 4f));
			parts.Point<NPCSpawnPoint>(level, "Watchman", CustomItemType.NPC, 38f, 0f, p => Guard(p, CustomItemType.NPCEnforcer, 5f));
			parts.Point<NPCSpawnPoint>(level, "Ranger", CustomItemType.NPC, 54f, 0f, p => { Guard(p, CustomItemType.NPCRanger, 8f); p.projectileSpeed = 4f; p.spawnRecoil = 2f; });
			Child(level, "CompleteGate").transform.position = new Vector3(64f, 1f, 0f);
		}

		static void Guard(NPCSpawnPoint point, CustomItemType subtype, float sightRange)
		{
			point.subtype = subtype;
			point.sightRange = sightRange;
			point.idleDelay = 0.2f;
			point.spawnDelay = 0.5f;
		}

		// An NPC of type T facing left, with the calm and action states its fields name, its animator states (the jump,
		// the attack on its attack layer), a touch trigger and the sounds its states play.
		static GameObject Npc<T>(GameSceneParts parts, string name, Type calm, Type action, Action<T> set) where T : NPCBehaviour
		{
			GameObject go = parts.prefab(name);
			go.layer = Layer(PhysicalLayers.NPC);
			Add<BoxCollider2D>(go, b => { b.isTrigger = true; b.size = new Vector2(0.8f, 1f); b.offset = new Vector2(0f, 0.5f); });
			Add<MovementController2D>(go, m => m.collisionMask = 1 << Layer(PhysicalLayers.SOLID));
			Add<NPCMovementOperator>(go, m => m.moveSpeed = 2f);
			Animator animator = go.AddComponent<Animator>();
			Engine.AnimatorState(animator, "Shoot", 0.5f, new AttackStateBehaviour());
			Engine.AnimatorLayers(animator, "Attack Layer");
			Add<NPCAnimationManager>(go, a => a.animator = animator);
			Add<DamageListener>(go);
			Add<T>(go, n =>
			{
				n.calmStateType = calm.FullName;
				n.actionStateType = action != null ? action.FullName : null;
				n.defaultSightDirection = HorizontalSide.Left;
				n.soundManager = Sounds(go, new[] { PlaylistType.Attack, PlaylistType.Move, PlaylistType.Landing, PlaylistType.Destroy });
				set(n);
			});
			return go;
		}
	}
}
