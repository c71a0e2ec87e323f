#region

using UnityEngine;

#endregion

public class SurfaceBehaviour : MonoBehaviour
{
    public float friction;

    private void Start()
    {
    }


    // Update is called once per frame
    private void Update()
    {
    }
}
