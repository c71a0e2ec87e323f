/*
 * One hint: its text, its weighting fields, and the event type it listens for, which is hidden in
 * the Inspector.
 */
using DataTransfer;
using System;
using UnityEngine;

[Serializable]
public class HintListItem
{
    [HideInInspector]
    public DataType listenEvent;    
    public string text;
    public int priority;
    public float probability;

}
