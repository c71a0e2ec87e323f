/*
 * AI state for a running player. Each update it checks three unit cells in front of the player
 * against the map and sends PlayerInterract signals for what it finds: a trap in the cell ahead,
 * an empty cell ahead, anything but a bonus in the raised cell, or a trap-layer object in the cell
 * further ahead. Several signals can go out in one update. FreeFallState hands over to
 * IAFallState.
 */
using UnityEngine;

public class IARunState : IAState
{
	private GameManager _gameManager;

	private Vector2 _runRange = new Vector2(0, 0);
	/// <summary>
	/// With zero ranges, each box collapses to the unit cell that SetBorders snaps its origin into.
	/// </summary>
	private Vector2 _jumpRange = new Vector2(0, 0);
	private Vector2 _projectileAvoidRange = new Vector2(0, 0);

	private float _offset = 0.5f;

	public IARunState()
	{

	}

	public override void Init(GameManager gameManager)
	{
		_gameManager = gameManager;

		_player = _gameManager.player;

		InitSpawnManagers(gameManager.spawnManagersCollection);

		_state = this;
	}

	public override void Init(Player player)
	{
		_player = player;

		_state = this;
	}

	public override IAState UpdateState(GameManager gameManager)
	{
		if(gameManager.player.state is FreeRunState)
		{
			InitSpawnManagers(gameManager.spawnManagersCollection);

			BuildMap(_map);
		}
		else if(gameManager.player.state is FreeFallState)
		{
			_state = new IAFallState();

			_state.Init(gameManager);
		}

		return _state;
	}

	public override IAState UpdateState(Player player, GameObject[] map)
	{
		if (player.state is FreeRunState)
		{
			BuildMap(map);
		}
		else if (player.state is FreeFallState)
		{
			_state = new IAFallState();

			_state.Init(player);
		}

		return _state;
	}

	protected override void BuildMap(GameObject[] map)
	{
		Vector3 origin;
		Vector4 runBorders;
		Vector4 jumpBorders;
		Vector4 projectileBorders;

		// Run Range
		origin = new Vector3(_player.transform.position.x + 1f, _player.transform.position.y, _player.transform.position.z);

		// Example: a player at (3.2, 0.3) gives an origin of (4.2, 0.3) and a run cell from x 3.5
		// to 4.5 and y -0.5 to 0.5.
		runBorders = SetBorders(origin, _offset, _runRange);

		DrawBorders(runBorders.x, runBorders.z, runBorders.y, runBorders.w, Color.red);

		// Jump Range
		origin = new Vector3(_player.transform.position.x + 1.5f, _player.transform.position.y + 1.5f, _player.transform.position.z);

		jumpBorders = SetBorders(origin, _offset, _jumpRange);

		DrawBorders(jumpBorders.x, jumpBorders.z, jumpBorders.y, jumpBorders.w, Color.yellow);

		// Avoid projectile range
		origin = new Vector3(_player.transform.position.x + 2f, _player.transform.position.y + 0.5f, _player.transform.position.z);

		projectileBorders = SetBorders(origin, _offset, _projectileAvoidRange);

		DrawBorders(projectileBorders.x, projectileBorders.z, projectileBorders.y, projectileBorders.w, Color.cyan);

		bool runRangeFull = false;

		// Blocks contain
		for (int i = 0; i < map.Length; i++)
		{
			GameObject block = map[i];

			if (CheckBorders(block.transform, runBorders))//run range
			{
				// Any block in the run cell marks it as full, even one that triggers no signal.
				runRangeFull = true;
				HandleRunRangeFull(block);
			}

			if (CheckBorders(block.transform, jumpBorders))//jump range
			{
				HandleJumpRange(block);
			}

			if (CheckBorders(block.transform, projectileBorders))//projectile range
			{
				HandleProjectileRange(block);
			}
		}

		if (!runRangeFull)
		{
			// When no block of the map lies in the run cell, a signal is sent as well.
			HandleRunRangeEmpty();
		}
	}

	private void HandleRunRangeFull(GameObject block)
	{
		if (block.GetComponent<TrapBehaviour>())
		{
			// An IAHint with ignore set exempts the trap.
			if (block.GetComponent<IAHint>() && block.GetComponent<IAHint>().ignore)
			{
				return;
			}

			DataTransfer.DataRouter.SendData<bool>(DataTransfer.DataType.PlayerInterract, true);
		}
	}

	private void HandleProjectileRange(GameObject block)
	{
		// This tests the layer, not a TrapBehaviour component.
		if (block.layer == LayerMask.NameToLayer(PhysicalLayers.TRAP))
		{
			DataTransfer.DataRouter.SendData<bool>(DataTransfer.DataType.PlayerInterract, true);
		}
	}

	private void HandleRunRangeEmpty()
	{
		DataTransfer.DataRouter.SendData<bool>(DataTransfer.DataType.PlayerInterract, true);
	}

	private void HandleJumpRange(GameObject block)
	{
		// Every layer except BONUS triggers a signal here.
		if(block.layer != LayerMask.NameToLayer(PhysicalLayers.BONUS))
		{
			DataTransfer.DataRouter.SendData<bool>(DataTransfer.DataType.PlayerInterract, true);
		}
	}

	public override void Dispose()
	{

	}
}
