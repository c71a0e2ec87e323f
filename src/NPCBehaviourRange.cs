/*
 * Adds nothing to NPCBehaviour; all behaviour is inherited unchanged.
 */
using UnityEngine;

public class NPCBehaviourRange : NPCBehaviour
{
}
