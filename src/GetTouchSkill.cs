/*
 * A MonoBehaviour with empty Start and Update methods; it holds no state and does nothing.
 */
using UnityEngine;

public class GetTouchSkill : MonoBehaviour
{

	void Start ()
    {

	}
	
	void Update ()
    {
	
	}
}
