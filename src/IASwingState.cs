/*
 * AI state for a player swinging on an anchor, built with the anchor matched during the fall. Each
 * update first checks whether the player has swung past that anchor beyond its detach angle, then
 * scans a column ahead for blocking objects and a wider box for free anchors. Each positive check
 * sends a PlayerInterract signal. FreeRunState and FreeFallState hand over to IARunState and
 * IAFallState.
 */
using UnityEngine;

public class IASwingState : IAState
{
	private GameManager _gameManager;

	private AnchorBehaviour _connectedAnchor;

	/// <summary>
	/// The run column has zero half-width and reaches 1.5 above and below a point one unit ahead.
	/// </summary>
	private Vector2 _runRange = new Vector2(0, 1.5f);
	/// <summary>
	/// The attach box reaches 1.5 to each side and 3.5 up and down around a point two units ahead.
	/// </summary>
	private Vector2 _attachRange = new Vector2(1.5f, 3.5f);
	private float _offset = 0.5f;

	/// <summary>
	/// The anchor may be null, in which case the detach check is skipped.
	/// </summary>
	public IASwingState(AnchorBehaviour anchor)
	{
		_connectedAnchor = anchor;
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
		if (gameManager.player.state is SwingState)
		{
			CheckConnectedHint();
			InitSpawnManagers(gameManager.spawnManagersCollection);

			BuildMap(_map);
		}
		else if (gameManager.player.state is FreeRunState)
		{
			_state = new IARunState();

			_state.Init(gameManager);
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
		if (player.state is SwingState)
		{
			CheckConnectedHint();
			BuildMap(map);
		}
		else if(player.state is FreeRunState)
		{
			_state = new IARunState();

			_state.Init(player);
		}
		else if(player.state is FreeFallState)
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
		Vector4 attachBorders;

		// Run Range
		origin = new Vector3(_player.transform.position.x + 1f, _player.transform.position.y, _player.transform.position.z);

		runBorders = SetBorders(origin, _offset, _runRange);

		DrawBorders(runBorders.x, runBorders.z, runBorders.y, runBorders.w, Color.red);

		// Attach Range
		origin = new Vector3(_player.transform.position.x + 2f, _player.transform.position.y, _player.transform.position.z);

		attachBorders = SetBorders(origin, _offset, _attachRange);

		DrawBorders(attachBorders.x, attachBorders.z, attachBorders.y, attachBorders.w, Color.green);

		for (int i = 0; i < map.Length; i++)
		{
			GameObject block = map[i];

			if (CheckBorders(block.transform, runBorders))
			{
				HandleRunRange(block);
			}

			if (CheckBorders(block.transform, attachBorders))
			{
				HandleAttachRange(block);
			}
		}
	}

	private void CheckConnectedHint()
	{
		if(_connectedAnchor == null)
		{
			return;
		}

		GameObject anchor = _connectedAnchor.gameObject;

		if (anchor.GetComponent<AnchorBehaviour>())
		{
			if (anchor.GetComponent<AnchorBehaviour>().connected)
			{
				if (anchor.GetComponent<IAHint>())
				{
					// The first vector points straight up and the second points from the player to
					// the anchor, so the angle grows as the player swings out from below the
					// anchor.
					Vector2 platform = (anchor.transform.position - new Vector3(anchor.transform.position.x, anchor.transform.position.y - 1, anchor.transform.position.z)).normalized;
					Vector2 player = (anchor.transform.position - _player.transform.position).normalized;

					float detachAngle = Vector2.Angle(platform, player);

					if (detachAngle >= anchor.GetComponent<IAAnchorHint>().detachAngle)
					{
						// This fires only with the player to the right of the anchor. Example:
						// with a detachAngle of 60, a player at 70 degrees on the right sends the
						// signal, while the same angle on the left does not.
						if (_player.transform.position.x > anchor.transform.position.x)
						{
							Debug.Log("Detach angle = " + detachAngle);

							_connectedAnchor = anchor.GetComponent<AnchorBehaviour>();

							DataTransfer.DataRouter.SendData<bool>(DataTransfer.DataType.PlayerInterract, true);
						}
					}

				}
			}
		}
	}

	private void HandleRunRange(GameObject block)
	{
		// Anything in the column except bonuses and anchors triggers a signal.
		if (block.layer != LayerMask.NameToLayer(PhysicalLayers.BONUS) && block.layer != LayerMask.NameToLayer(PhysicalLayers.ANCHOR))
		{
			DataTransfer.DataRouter.SendData<bool>(DataTransfer.DataType.PlayerInterract, true);
		}
	}

	private void HandleAttachRange(GameObject block)
	{
		if (block.GetComponent<AnchorBehaviour>())
		{
			// Only anchors that are not yet connected count, and an IAHint with ignore set exempts
			// one.
			if (!block.GetComponent<AnchorBehaviour>().connected)
			{
				if (block.GetComponent<IAHint>())
				{
					if (block.GetComponent<IAHint>().ignore)
					{
						return;
					}
				}

				DataTransfer.DataRouter.SendData<bool>(DataTransfer.DataType.PlayerInterract, true);
			}
		}
	}

	public override void Dispose()
	{

	}
}
