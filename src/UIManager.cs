/*
 * Shows one screen of the Screens array at a time and remembers the screen shown before it, so
 * ToggleBackScreen can go back one step.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    #region Pulic Vars
    //------------------------------------------------------------------------------
    public ToggleObject[] Screens;

    #endregion

    #region Protected Vars
    //------------------------------------------------------------------------------
    protected ToggleObject _currentToggleObject;
    protected ToggleUIObjects _previousScreenType;
    protected ToggleUIObjects _currentScreenType;
    #endregion


    #region Unity Event Methods
    //----------------------------------------------------------------------------
    #endregion

    #region Custom Public Methods
    //------------------------------------------------------------------------------------
    public virtual void ToggleScreen(ToggleUIObjects screenType)
    {
        foreach (ToggleObject screen in Screens)
        {
            if (screenType != screen.screenType)
            {
                screen.Toggle(false);
                continue;
            }

            screen.Toggle(true);

            // The previous screen changes only when the type changes: going from A to B makes A
            // previous, and toggling B again leaves A as previous.
            if (screenType != _currentScreenType)
            {
                _previousScreenType = _currentScreenType;
            }
            _currentScreenType = screenType;

            _currentToggleObject = screen;
        }
    }

    public GameObject GetCurrentScreenObject()
    {
        foreach (ToggleObject screen in Screens)
        {
            // Returns the first toggled screen's object; with none toggled the result is null.
            if (screen.toggled)
            {
                return screen.stateOn;
            }
        }

        return null;
    }

    public ToggleUIObjects GetCurrentScreenType
    {
        get
        {
            foreach (ToggleObject screen in Screens)
            {
                if (screen.toggled)
                {
                    return screen.screenType;
                }
            }

            // Empty is returned when no screen is toggled.
            return ToggleUIObjects.Empty;
        }
    }

    public void ToggleBackScreen()
    {
        // Going back swaps the two types, so calling this twice returns to the screen it started
        // from.
        ToggleScreen(_previousScreenType);
    }
    #endregion
}
