/*
 * Marks a class that subscribes to DataRouter channels.
 */
namespace DataTransfer
{
	public interface IDataObserver
	{
	}
}
