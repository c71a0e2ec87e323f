/*
 * The channel set TimeManager loads: one fresh TimeChannel per TimeChannelType.
 */
namespace TimeLogic
{
	public class TimeAssets
	{
		readonly TimeChannel[] _channels;

		public TimeAssets()
		{
			var types = (TimeChannelType[])System.Enum.GetValues(typeof(TimeChannelType));
			_channels = new TimeChannel[types.Length];
			for (int i = 0; i < types.Length; i++)
			{
				_channels[i] = new TimeChannel(types[i]);
			}
		}

		public TimeChannel[] GetChannels
		{
			get { return _channels; }
		}
	}
}
