/*
 * Marks a component that sends game data (a whole info object) through DataRouter.
 */
public interface IGameDataSender
{
}
