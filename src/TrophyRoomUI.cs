/*
 * Init locks or unlocks each shelf slot depending on whether GameRoot.Achievements reports its
 * achievement's progress as complete.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handles the TrophyRoom screen
/// </summary>
public class TrophyRoomUI : MonoBehaviour {

    public List<ShelfSlot> shelves;    

    public void Init() {        
        for (int i = 0; i < shelves.Count; i++) {
            ShelfSlot slot = shelves[i];
            // An exact comparison to 100, so any lower progress such as 99.9 keeps the slot
            // locked.
            if (GameRoot.Achievements.Progress(slot.achievement) == 100f) {
                slot.Unlock();
            } else {
                slot.Lock();
            }
        }
    }
}
