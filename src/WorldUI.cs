/*
 * Fills a set of world buttons from the level system's world list. Each button gets the world's
 * name and id, and it is switched on only when that world can start. A button is matched to a
 * world when its WorldButton index equals the world's WorldInfo index, and worlds with no matching
 * button are skipped. Start turns the grid off and runs the first fill. Later OnEnable calls
 * refill the buttons so their unlock state stays current. After each fill, every button whose
 * index matches no entry in the level system's worlds list is blanked and switched off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WorldUI : UIManager
{    
    public GameObject buttonPrefab;
    public UIGrid grid;

    /// <summary>
    /// GetButtonObject searches only this list, so a world gets filled only if its button is
    /// already in it. The Contains check keeps repeated fills from adding duplicates.
    /// </summary>
    public List<GameObject> worldButtons;

    /// <summary>
    /// Stays null until Start's first fill. Unity calls OnEnable before Start, so the first enable
    /// skips the refill.
    /// </summary>
    List<Soomla.Levelup.World> _worlds;
       
    void OnEnable()
    {        
        if(_worlds != null)
        InitButtons();
    }

    void Start()
    { 
        grid.enabled = false;
        InitButtons();
    }

    protected virtual void InitButtons()
    {        
        _worlds = GameRoot.Level.GetGameWorlds();
        for (int i=0;i< _worlds.Count;i++)
        {
            var world = _worlds[i];        
            WorldInfo curWorldInfo = GameRoot.Level.GetWorldInfo(world.ID);
            GameObject btn = GetButtonObject(curWorldInfo.index);

            if (btn == null)
            {
                continue;
            }
            WorldButton worldButton = btn.GetComponent<WorldButton>();
            worldButton.SetLabel(world.Name);
            worldButton.SetId(world.ID);
            worldButton.Switch(world.CanStart());                

            if (!worldButtons.Contains(btn))
            {
                worldButtons.Add(btn);
            }
        }

        DisableExceedButtons();
    }



    /// <summary>
    /// Example: with buttons indexed 0, 1 and 2 and world infos indexed 0 and 1, the button with
    /// index 2 gets an empty label and is switched off.
    /// </summary>
    private void DisableExceedButtons()
    {
        GameObject exceptButton = null;
        for (int i = 0; i < worldButtons.Count; i++)
        {
            GameObject btn = worldButtons[i];
            for(int j = 0; j < GameRoot.Level.worlds.Count; j++)
            {
                WorldInfo info = GameRoot.Level.worlds[j];
                if (info.index == btn.GetComponent<WorldButton>().index)
                {
                    exceptButton = btn;
                    break;
                }                    
            }
            if (btn != exceptButton)
            {
                btn.GetComponent<WorldButton>().SetLabel(string.Empty);
                btn.GetComponent<WorldButton>().Switch(false);        
            }

        }
    }

    private void RemoveExceedButtons()
    {
        int currentCount = worldButtons.Count;
        int requiredCount = _worlds.Count;
        // Each pass removes the entry at position requiredCount. With 5 buttons and 3 worlds, two
        // passes remove the buttons that sat at positions 3 and 4.
        for (int i = _worlds.Count; i < currentCount; i++)
        {
            GameObject btn = worldButtons[requiredCount];
            worldButtons.Remove(btn);
            Destroy(btn);
        }
    }

    /// <summary>
    /// Setting transform.parent keeps world scale, which changes local scale, so each item's local
    /// scale is reset to 1 before Reposition lays the grid out.
    /// </summary>
    protected void UpdateGrid(UIGrid grid, List<GameObject> items)
    {
        grid.enabled = true;
        for (int i=0; i < items.Count; i++)
        {
            var item = items[i];            
            item.transform.parent = grid.transform;
            item.transform.localScale = new Vector3(1,1,1);            
        }
        grid.Reposition();

    }
    /// <summary>
    /// Returns the first button whose WorldButton index equals worldIndex, or null when none
    /// matches.
    /// </summary>
    public GameObject GetButtonObject(int worldIndex)
    {
        GameObject btn = null;
        for (int j = 0; j < worldButtons.Count; j++)
        {
            GameObject btnObj = worldButtons[j];
            if (btnObj.GetComponent<WorldButton>().index == worldIndex)
            {
                btn = btnObj;
                break;
            }                
        }
        return btn;
    }
}
