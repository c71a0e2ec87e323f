/*
 * An anchor that keeps all of AnchorBehaviour's behaviour unchanged.
 */
using UnityEngine;

public class OvershootAnchor : AnchorBehaviour
{
	
}
