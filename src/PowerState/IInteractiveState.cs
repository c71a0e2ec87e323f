/*
 * Marks a power slot state in which the slot can be tapped.
 */
namespace PowerState
{
	public interface IInteractiveState
	{
	}
}
