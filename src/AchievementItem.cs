/*
 * Base for one achievement. Init has the subclass set its name, maximum and both router channels,
 * then subscribes UpdateProgress to listenEvent. A subclass posts its type name on sendEvent when
 * its progress rises.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class AchievementItem
{
    public DataTransfer.DataType listenEvent;
    public DataTransfer.DataType sendEvent;

    [TextArea]
    public string description;
    protected string _name = "empty";
    protected float _progress;
    protected int _maxValue;


    public string idGameCenter = "empty";
    public string idGPG = "empty";

    public void Init()
    {
        // InitHook must run first because it assigns listenEvent, which SubscribeToUpdate reads.
        InitHook();
        SubscribeToUpdate();
    }

    protected abstract void InitHook();

    protected virtual void SubscribeToUpdate()
    {
        DataTransfer.DataRouter.SubscribeTo(listenEvent, UpdateProgress);
    }

    protected abstract void UpdateProgress();

    public string GetId
    {
        get
        {
            return idGPG;
        }
    }

    public string GetName { get { return _name; } }

    public float Progress
    {
        get
        {
            return _progress;
        }
        protected set
        {
            _progress = value;
        }
    }

    protected virtual void SendUpdateEvent()
    {
        // Posts the runtime class name, which AchievementsManager reads back from this channel to
        // find the item that changed.
        DataTransfer.DataRouter.SendData<string>(sendEvent, GetType().Name);
    }
}
