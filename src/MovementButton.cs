/*
 * NGUI press handler that drives a VirtualInput axis. Pressing sets the axis to +1 or -1 by sign.
 * Releasing hands it back to the Input axis named movementAxis.ToString(), so a key still held
 * keeps its value.
 */
using UnityEngine;
public class MovementButton : MonoBehaviour
{
    public VirtualInput.Axis movementAxis;
    public DirectionSign sign;

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            switch (sign)
            {
                case DirectionSign.Positive:
                    VirtualInput.SetAxis(movementAxis, 1);
                    break;
                case DirectionSign.Negative:
                    VirtualInput.SetAxis(movementAxis, -1);
                    break;
            }
        }
        else
        {   
            VirtualInput.SetAxis(movementAxis, Input.GetAxis(movementAxis.ToString()));

        }
    }
}
