/*
 * Asset holding hint entries. GetRandomHintText picks one uniformly at random, so priority and
 * probability play no part in the pick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Custom lists/Hints list")]
public class HintsList : ScriptableObject
{
    
    public List<HintListItem> hints;

    public void SubscribeToEvents(Action<DataTransfer.DataType> callback)
    {        
        for (int i = 0; i < hints.Count; i++)
        {
            var hint = hints[i];
          DataTransfer.DataRouter.SubscribeTo(hint.listenEvent, Callback);
        }

        
    }

    private void Callback()
    {
    }
    public string GetRandomHintText()
    {

        if (hints.Count > 0)
        {
            // Integer Random.Range excludes its upper bound, so index falls in 0..Count-1. An
            // empty list returns the fixed text instead.
            int index = UnityEngine.Random.Range(0, hints.Count);

            return hints[index].text;

        }
        else
        {
            return "You can do this!";
        }
    }
}
