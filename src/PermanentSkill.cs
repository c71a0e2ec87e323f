/*
 * Base class for toggled skills; subclasses implement Initialize, Enable and Disable and keep
 * their on or off state in _enabled.
 */
using UnityEngine;

public abstract class PermanentSkill : MonoBehaviour
{
    protected bool _enabled;

    public abstract void Initialize();
    public abstract void Enable();
    public abstract void Disable();	
}
