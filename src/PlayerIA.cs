/*
 * Bot driver: while enabled it runs an IAState machine every frame, and the states press for the
 * player. While the machine is empty it picks the state for what the player does now (StartState);
 * Disable stops pressing.
 */
public abstract class PlayerIA
{
	protected GameManager _gameManager;
	protected IAState _state;

	public bool enabled { get; private set; }

	public virtual void Initialize(GameManager gameManager)
	{
		_gameManager = gameManager;
		enabled = false;
	}

	public virtual void UpdateState()
	{
		if (!enabled)
			return;

		if (_state is IAEmptyState)
			PickState();
		_state = _state.UpdateState(_gameManager);
	}

	public virtual void Enable()
	{
		enabled = true;
		PickState();
	}

	public virtual void Disable()
	{
		enabled = false;
		if (_state != null)
			_state.Dispose();
	}

	void PickState()
	{
		_state = StartState();
		_state.Init(_gameManager);
	}

	protected abstract IAState StartState();
}
