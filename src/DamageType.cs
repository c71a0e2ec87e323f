/*
 * Empty PropertyAttribute subclass, usable only as a marker.
 */
using UnityEngine;

public class DamageType : PropertyAttribute
{
    
}
