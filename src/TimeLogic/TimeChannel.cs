/*
 * One clock of TimeManager. Its level time runs at Scale times game time (so it stops while
 * Time.timeScale is 0) and is banked at every scale change; its unscaled time ignores both scales.
 * Reset restores scale 1 and restarts both clocks.
 */
using UnityEngine;

namespace TimeLogic
{
	public class TimeChannel
	{
		public readonly TimeChannelType type;
		float _scale;
		float _banked;
		float _mark;
		float _unscaledStart;

		public TimeChannel(TimeChannelType type)
		{
			this.type = type;
			Reset();
		}

		public float Scale
		{
			get { return _scale; }
			set
			{
				_banked = TimeSinceLevelLoaded;
				_mark = Time.time;
				_scale = value;
			}
		}

		public float TimeSinceLevelLoaded
		{
			get { return _banked + (Time.time - _mark) * _scale; }
		}

		public float UnscaledTime
		{
			get { return Time.unscaledTime - _unscaledStart; }
		}

		public void Reset()
		{
			_scale = 1f;
			_banked = 0f;
			_mark = Time.time;
			_unscaledStart = Time.unscaledTime;
		}
	}
}
