// Stand-in for the Unity engine: AudioSource, AudioClip and AudioListener (nothing is heard): a source plays
// its clip for the clip's length in unscaled time, for ever if it loops, while it is enabled on an active object.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool loop { get; set; }
		public float time { get; set; }
		bool _playing;
		float _startedAt;

		// A disabled source neither plays nor counts as playing.
		public bool isPlaying
		{
			get { return _playing && isActiveAndEnabled && clip != null && (loop || Time.unscaledTime - _startedAt < clip.length); }
		}

		public void Play()
		{
			_playing = isActiveAndEnabled;
			_startedAt = Time.unscaledTime;
		}

		public void Stop()
		{
			_playing = false;
			time = 0f;
		}

		// Disabling a source stops it; enabling one that plays on awake plays its clip.
		internal override void EnabledChanged()
		{
			if (!enabled)
				Stop();
			else if (playOnAwake && clip != null)
				Play();
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
