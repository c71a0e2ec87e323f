/*
 * AI state for the idle period before running. Entering it sends one PlayerInterract signal, and
 * each update hands over to IAFallState when the player is free falling, to IARunState when the
 * player is running, and otherwise stays as it is. It scans nothing, so BuildMap is empty.
 */
using UnityEngine;

public class IAIdleState : IAState
{

    public IAIdleState()
    {
        
    }

    public override void Init(GameManager gameManager)
    {
        // Both Init overloads send the signal, so it goes out once per entry, whichever overload
        // created the state.
        DataTransfer.DataRouter.SendData<bool>(DataTransfer.DataType.PlayerInterract, true);

        _state = this;
    }

    public override void Init(Player player)
    {
        DataTransfer.DataRouter.SendData<bool>(DataTransfer.DataType.PlayerInterract, true);

        _state = this;
    }

    public override IAState UpdateState(GameManager gameManager)
    {
        if (gameManager.player.state is FreeFallState)
        {
            _state = new IAFallState();

            _state.Init(gameManager);
        }
        else if (gameManager.player.state is FreeRunState)
        {
            _state = new IARunState();

            _state.Init(gameManager);
        }

        return _state;
    }

    public override IAState UpdateState(Player player, GameObject[] map)
    {
        if (player.state is FreeFallState)
        {
            _state = new IAFallState();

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
