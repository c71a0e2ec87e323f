/*
 * Marks a power slot state in which the power is running.
 */
namespace PowerState
{
	public interface IActiveState
	{
	}
}
