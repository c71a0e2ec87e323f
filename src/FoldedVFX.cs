/*
 * One effect folded from the particle systems under this object: Init gathers them, Simulate
 * starts them, Loop sets their looping and Stop stops them.
 */
using UnityEngine;

public class FoldedVFX : MonoBehaviour
{
	ParticleSystem[] _systems = new ParticleSystem[0];

	public void Init()
	{
		_systems = GetComponentsInChildren<ParticleSystem>();
	}

	public void Simulate()
	{
		foreach (var system in _systems)
			system.Play();
	}

	public void Loop(bool value)
	{
		foreach (var system in _systems)
			system.loop = value;
	}

	public void Stop()
	{
		foreach (var system in _systems)
			system.Stop();
	}
}
