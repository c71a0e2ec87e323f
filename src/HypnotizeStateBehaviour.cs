/*
 * Inherits AnimationStateBehaviour's timed start and end events unchanged, as a separately named
 * type.
 */
using UnityEngine;

public class HypnotizeStateBehaviour : AnimationStateBehaviour {

}
