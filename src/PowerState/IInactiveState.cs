/*
 * Marks a power slot state in which the slot cannot be used.
 */
namespace PowerState
{
	public interface IInactiveState
	{
	}
}
