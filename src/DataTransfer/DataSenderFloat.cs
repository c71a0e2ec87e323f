/*
 * Sends its inspector-set float on the configured DataRouter channel whenever OnClick runs.
 */
using UnityEngine;

namespace DataTransfer
{
	public class DataSenderFloat : MonoBehaviour, IDataSender
	{
		public DataType dataType;
		public float data;

		private void Start()
		{
		
		}

		private void OnClick()
		{
			DataRouter.SendData(dataType, data);
		}
	}
}
