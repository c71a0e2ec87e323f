/*
 * Abstract skill base that exposes four events: trigger enter and leave, and collision begin and
 * end. Each event is raised through a protected virtual method that checks for subscribers first.
 * Subclasses choose which physics callbacks reach these methods and must report a skill range.
 */
#region

using UnityEngine;

#endregion

[RequireComponent(typeof(Collider2D))]
public abstract class SkillGetter : PermanentSkill
{
    public event GetInfoDelegate GetInfoBeginEvent;
    public event GetInfoDelegate GetInfoEndEvent;
    public event GetCollisionInfo GetCollisionEnterInfoEvent;
    public event GetCollisionInfo GetCollisionLeaveInfoEvent;


    /// <summary>
    /// The null check skips raising when nobody subscribed, since invoking a null delegate throws.
    /// </summary>
    protected virtual void OnGetTriggerEnterInfo(Collider2D sender)
    {
        if (GetInfoBeginEvent != null)
        {
            GetInfoBeginEvent(sender);
        }
    }


    protected virtual void OnGetTriggerLeaveInfo(Collider2D sender)
    {
        if (GetInfoEndEvent != null)
        {
            GetInfoEndEvent(sender);
        }
    }

    /// <summary>
    /// Subclasses can override this, but the overrides shown only call back into this method.
    /// </summary>
    protected virtual void OnGetCollisionBeginInfo(Collision2D sender)
    {
        if (GetCollisionEnterInfoEvent != null)
        {
            GetCollisionEnterInfoEvent(sender);
        }
    }


    protected virtual void OnGetCollisionEndInfo(Collision2D sender)
    {
        if (GetCollisionLeaveInfoEvent != null)
        {
            GetCollisionLeaveInfoEvent(sender);
        }
    }

    /// <summary>
    /// The subclasses shown return their collider's half height.
    /// </summary>
    public abstract float GetSkillRange();

    public delegate void GetInfoDelegate(Collider2D sender);

    public delegate void GetCollisionInfo(Collision2D sender);
}
