// Stand-in for the Unity engine: AudioSource, AudioClip and AudioListener as inert storage (nothing is heard).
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
		public float time { get; set; }
		bool _playing;

		// A disabled source neither plays nor counts as playing.
		public bool isPlaying { get { return _playing && isActiveAndEnabled; } }

		public void Play()
		{
			_playing = isActiveAndEnabled;
		}

		public void Stop()
		{
			_playing = false;
			time = 0f;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
