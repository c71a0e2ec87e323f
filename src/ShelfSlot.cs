/*
 * Drives one trophy slot on a shelf through two NGUI tweens, a highlight alpha and a trophy color.
 * Init snaps both tweens to their start, Unlock replays them from the start, and Lock plays them
 * backward from wherever they are. The achievement string names the achievement the slot stands
 * for.
 */
using UnityEngine;


public class ConnectedAchievement : PropertyAttribute
{
    public ConnectedAchievement()
    { //optional constructor
    }
}


[System.Serializable]
public class ShelfSlot
{
    public TweenAlpha highlight;
    public TweenColor trophyItem;

    [ConnectedAchievement]
    public string achievement;

    private bool _unlocked;
    
    public void Init()
    {
        highlight.enabled = true;
        trophyItem.enabled = true;
        
        highlight.ResetToBeginning();
        trophyItem.ResetToBeginning();
    }

    public void Unlock()
    {
        highlight.enabled = true;
        trophyItem.enabled = true;

        highlight.ResetToBeginning();
        trophyItem.ResetToBeginning();
        
        highlight.PlayForward();
        trophyItem.PlayForward();
    }

    public void Lock()
    {        
        highlight.PlayReverse();
        trophyItem.PlayReverse();
    }
}
