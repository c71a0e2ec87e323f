/*
 * Sends its inspector-set bool on the configured DataRouter channel whenever OnClick runs.
 */
using UnityEngine;

namespace DataTransfer
{
	public class DataSenderBool : MonoBehaviour, IDataSender
	{
		public DataType dataType;
		public bool data = true;

		private void Start()
		{
		
		}

		private void OnClick()
		{
			DataRouter.SendData(dataType, data);
		}
	}
}
