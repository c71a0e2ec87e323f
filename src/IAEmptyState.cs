/*
 * AI state that waits on the player's state. It moves to IAIdleState once the player is in
 * PrestartState, and, through the Player overload only, to IARunState when the player is already
 * in FreeRunState.
 */
using UnityEngine;

public class IAEmptyState : IAState
{
	public IAEmptyState()
	{

	}

	public override void Init(GameManager gameManager)
	{
		_state = this;
	}

	public override void Init(Player player)
	{
		_state = this;
	}

	public override IAState UpdateState(GameManager gameManager)
	{
		// Unlike the other states, this overload also allows for a missing player.
		if (gameManager.player != null && gameManager.player.state is PrestartState)
		{
			_state = new IAIdleState();

			_state.Init(gameManager);
		}

		return _state;
	}

	public override IAState UpdateState(Player player, GameObject[] map)
	{
		if (player.state is PrestartState)
		{
			_state = new IAIdleState();

			_state.Init(player);

			return _state;
		}
		else if (player.state is FreeRunState)
		{
			_state = new IARunState();

			_state.Init(player);

			return _state;
		}

		return _state;
	}

	protected override void BuildMap(GameObject[] map)
	{
	}

	public override void Dispose()
	{
	}
}
