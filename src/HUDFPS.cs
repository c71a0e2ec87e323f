/*
 * Frames-per-second counter: every updateInterval (real seconds) it writes the rate into the
 * DebugHUD label on the same object.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;

	float _start;
	int _frames;

	void Start()
	{
		_start = Time.unscaledTime;
	}

	void Update()
	{
		_frames++;
		float elapsed = Time.unscaledTime - _start;
		if (elapsed < updateInterval)
			return;

		DebugHUD hud = GetComponent<DebugHUD>();
		if (hud != null && hud._output != null)
			hud._output.text = (_frames / elapsed).ToString("F1") + " FPS";
		_start = Time.unscaledTime;
		_frames = 0;
	}
}
