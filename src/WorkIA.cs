/*
 * The working bot: picks the IA state that matches the player's state; otherwise (no player yet,
 * prestart, a passing state) it stays empty, and the empty state taps the player out of prestart.
 */
public class WorkIA : PlayerIA
{
	protected override IAState StartState()
	{
		Player player = _gameManager.player;
		if (player == null)
			return new IAEmptyState();
		if (player.state is FreeRunState)
			return new IARunState();
		if (player.state is FreeFallState)
			return new IAFallState();
		if (player.state is SwingState)
			return new IASwingState(null);
		return new IAEmptyState();
	}
}
