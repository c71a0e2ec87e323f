/*
 * Fields only, no logic: as a struct, each copy is separate, so edits must be written back.
 */
using UnityEngine;

namespace TimeLogic
{
	public struct TimerInfo
	{
		public delegate void CallbackDelegate ();
		public float startTime;
		public float delay;
		public CallbackDelegate callBack;
		public float timeRest;
		public bool  unscaled;
		public bool continuously;
		public bool isTicking;
	}
	

}
