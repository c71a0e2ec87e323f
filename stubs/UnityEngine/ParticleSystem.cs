// Stand-in for the Unity engine: ParticleSystem, alive while looping or for its duration after Play (nothing is drawn).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		internal float duration = 1f;
		float _playedAt = float.NegativeInfinity;
		int _emitted;

		public bool loop { get; set; }
		public bool isPlaying { get { return IsAlive(true); } }
		// the particles emitted since the last Play, while it plays
		public int particleCount { get { return isPlaying ? _emitted : 0; } }

		public void Play()
		{
			_playedAt = Time.time;
			_emitted = 0;
		}

		public void Stop()
		{
			_playedAt = float.NegativeInfinity;
		}

		public void Emit(int count)
		{
			if (!isPlaying) Play();
			_emitted += count;
		}

		public bool IsAlive(bool withChildren)
		{
			return !float.IsNegativeInfinity(_playedAt) && (loop || Time.time - _playedAt < duration);
		}
	}
}
