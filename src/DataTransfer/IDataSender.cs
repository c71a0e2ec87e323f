/*
 * Marks a component that sends data through DataRouter.
 */
namespace DataTransfer
{
	public interface IDataSender
	{
	}
}
