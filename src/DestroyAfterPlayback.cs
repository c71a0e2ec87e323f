/*
 * Plays one clip on this object and destroys the object once a timer set to the clip's length runs
 * out. Init calls ComponentAdder with the given source, takes this object's AudioSource, assigns
 * and plays the clip, and Update ticks the timer every frame.
 */
using UnityEngine;

public class DestroyAfterPlayback : MonoBehaviour
{
	public event DestroyDelegate DestroyEvent;

	private AudioSource _audioSource;
	private Timer _playbackTimer;

	private void Start()
	{
		
	}

	public void Init(AudioSource source, AudioClip clip)
	{
		ComponentAdder.AddComponent<AudioSource>(gameObject, source);
		_audioSource = GetComponent<AudioSource>();
		_audioSource.playOnAwake = true;
		_audioSource.clip = clip;

		SetUpTimer(_audioSource.clip.length);
		_audioSource.Play();
	}

	private Component CopyComponent(Component original, GameObject destination)
	{		
		System.Type type = original.GetType();
		Component copy = destination.AddComponent(type);

		System.Reflection.FieldInfo[] fields = type.GetFields();
		foreach (System.Reflection.FieldInfo field in fields)
		{
			field.SetValue(copy, field.GetValue(original));
		}

		return copy;
	}

	private void Init()
	{
		_audioSource = GetComponent<AudioSource>();
		_audioSource.playOnAwake = true;
	}

	/// <summary>
	/// The limit comes from _audioSource.clip.length, not from the argument, so the source and its
	/// clip must be set before this is called.
	/// </summary>
	public void SetUpTimer(float timeLimit)
	{
		_playbackTimer = new Timer();
		_playbackTimer.onTimeUp += Dispose;
		_playbackTimer.SetTimeLimit = _audioSource.clip.length;
		_playbackTimer.StartTimer();
	}

	private void Update()
	{
		if (_playbackTimer != null)
		{
			_playbackTimer.TryTick();
		}
	}

	public AudioSource SetAudioSource
	{
		set { _audioSource = value; }
	}

	protected virtual void SendDestroyEvent()
	{
		// The event is copied to a local first, so a handler removed between the null check and
		// the call cannot leave the call on null.
		DestroyDelegate handler = DestroyEvent;
		if (handler != null)
			handler();
	}

	private void Dispose()
	{
		Destroy(gameObject);
	}

	public delegate void DestroyDelegate();
}
