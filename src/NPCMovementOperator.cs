/*
 * A MovementOperator whose own Start and Update do nothing.
 */
using UnityEngine;

public class NPCMovementOperator : MovementOperator
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
