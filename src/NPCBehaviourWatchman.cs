/*
 * An NPCBehaviour with no additions; everything is inherited as is.
 */
using UnityEngine;

public class NPCBehaviourWatchman : NPCBehaviour
{
}
