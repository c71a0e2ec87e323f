/*
 * Empty PropertyAttribute that only tags fields, such as NPC state-type strings.
 */
using UnityEngine;

public class BehaviourType : PropertyAttribute
{

}
