/*
 * AI state for a free-falling player. Each update it scans the map for unconnected anchors in a
 * box ahead of the player, and when one lies at a suitable angle it sends a single PlayerInterract
 * signal. It remembers the matched anchor, so the IASwingState created on entering SwingState
 * starts with it. FreeRunState hands over to IARunState.
 */
using UnityEngine;

public class IAFallState : IAState
{
	private GameManager _gameManager;

	AnchorBehaviour _connectedAnchor;

	private Vector2 _runRange = new Vector2(0, 0);
	/// <summary>
	/// This is a half-width of 1 and a half-height of 3.5 around the search origin.
	/// </summary>
	private Vector2 _attachRange = new Vector2(1, 3.5f);
	private float _offset = 0.5f;

	public IAFallState()
	{

	}

	public override void Init(GameManager gameManager)
	{
		_gameManager = gameManager;

		_player = gameManager.player;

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
		if (gameManager.player.state is FreeFallState)
		{
			// This overload rebuilds the map from the spawn managers before each scan, so newly
			// spawned objects are included.
			InitSpawnManagers(gameManager.spawnManagersCollection);

			BuildMap(_map);
		}
		else if(gameManager.player.state is FreeRunState)
		{
			_state = new IARunState();

			_state.Init(gameManager);
		}
		else if(gameManager.player.state is SwingState)
		{
			_state = new IASwingState(_connectedAnchor);

			_state.Init(gameManager);
		}

		return _state;
	}

	public override IAState UpdateState(Player player, GameObject[] map)
	{
		if (player.state is FreeFallState)
		{
			BuildMap(map);
		}
		else if (player.state is FreeRunState)
		{
			_state = new IARunState();

			_state.Init(player);
		}
		else if (player.state is SwingState)
		{
			_state = new IASwingState(_connectedAnchor);

			_state.Init(player);
		}

		return _state;
	}

	protected override void BuildMap(GameObject[] map)
	{
		if (_player == null)
		{
			return;
		}

		Vector3 origin;
		Vector4 borders;

		// Example: a player at (0.2, 5.3) gives an origin of (2.2, 5.3) and a box from x 0.5 to
		// 3.5 and y 0.5 to 8.5.
		origin = new Vector3(_player.transform.position.x + 2f, _player.transform.position.y, _player.transform.position.z);

		borders = SetBorders(origin, _offset, _attachRange);

		DrawBorders(borders.x, borders.z, borders.y, borders.w, Color.green);

		bool attachRange = false;

		for (int i = 0; i < map.Length; i++)
		{
			GameObject block = map[i];

			if (CheckBorders(block.transform, borders))
			{
				if (block.GetComponent<AnchorBehaviour>())
				{
					if (!block.GetComponent<AnchorBehaviour>().connected)
					{
						// Results are ORed, so one hit is enough, and only one signal is sent
						// after the loop.
						attachRange |= CheckHint(block);
					}
				}
			}
		}

		if (attachRange)
		{
			HandleAttachRange();
		}
	}

	private bool CheckHint(GameObject block)
	{
		if (block.GetComponent<IAHint>())
		{
			if (block.GetComponent<IAHint>().ignore)
			{
				return false;
			}

			// The first vector always points straight up, and the second points from the player to
			// the anchor, so 0 degrees means the player is directly below it. Example: an anchor
			// one unit right of and one above the player gives 45.
			Vector2 anchor = (block.transform.position - new Vector3(block.transform.position.x, block.transform.position.y - 1, block.transform.position.z)).normalized;

			Vector2 player = (block.transform.position - _player.transform.position).normalized;

			float attachAngle = Vector2.Angle(anchor, player);

			if (attachAngle >= block.GetComponent<IAAnchorHint>().minAttachAngle && attachAngle <= block.GetComponent<IAAnchorHint>().maxAttachAngle)
			{
				Debug.Log("Attach angle = " + attachAngle);
				// When several anchors match, the last one in map order is kept.
				_connectedAnchor = block.GetComponent<AnchorBehaviour>();

				return true;
			}

			return false;
		}

		// An anchor without IAHint counts as reachable but does not set _connectedAnchor.
		return true;
	}

	private void HandleAttachRange()
	{
		DataTransfer.DataRouter.SendData<bool>(DataTransfer.DataType.PlayerInterract, true);
	}

	public override void Dispose()
	{

	}
}
