// Stand-in for the Unity engine: ParticleSystem, alive while looping or for its duration after Play (nothing is drawn).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		internal float duration = 1f;
		float _playedAt = float.NegativeInfinity;

		public bool loop { get; set; }
		public bool isPlaying { get { return IsAlive(true); } }

		public void Play()
		{
			_playedAt = Time.time;
		}

		public void Stop()
		{
			_playedAt = float.NegativeInfinity;
		}

		public void Emit(int count)
		{
			if (!isPlaying) _playedAt = Time.time;
		}

		public bool IsAlive(bool withChildren)
		{
			return !float.IsNegativeInfinity(_playedAt) && (loop || Time.time - _playedAt < duration);
		}
	}
}
