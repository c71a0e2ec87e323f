/*
 * Component that stores which side it simulates axis input for. GetSimulatedInput branches on that
 * side.
 */
using UnityEngine;
using DataTransfer;

public class AxisInputSimulator : MonoBehaviour
{

    public Sides side;    
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GetSimulatedInput()
    {
        switch (side)
        {
            case Sides.left:

                break;

            case Sides.right:

                break;

            default:
                break;
        }
    }

}
