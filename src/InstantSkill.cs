/*
 * Base class for skills triggered once through Use, which each subclass must implement.
 */
using UnityEngine;

public abstract class InstantSkill : MonoBehaviour
{

    public abstract void Use();
}
