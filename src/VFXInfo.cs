/*
 * Start and Update are empty, so attaching this component changes nothing at runtime.
 */
using UnityEngine;

public class VFXInfo : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
