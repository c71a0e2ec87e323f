/*
 * Feeds horizontal axis input each frame; a Space press applies on the next frame's
 * UpdateMovement.
 */
using UnityEngine;

public class PlayerMovementOperator : MovementOperator
{
	private void Update()
	{
		UpdateMovement(new Vector2(Input.GetAxis("Horizontal"), 0));

		if (Input.GetKeyDown(KeyCode.Space))
		{
			JumpStart();
		}
	}
}
