/*
 * Shows a random hint from a list on the system UI. A hint appears only when generalHintChance
 * passes a roll and the manager is active, and the hint shown last time is not repeated. Hide asks
 * the hint UI to hide and registers a one-time handler that switches the system UI to the empty
 * screen when the UI raises HintHideEvent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HintManager : MonoBehaviour
{
    public HintsList hints;
    public HintScreenUI ui;
    public bool active;

    [Range(0.0f, 1.0f)]
    public float generalHintChance;

    private HintListItem _currentHint;

	public void Init ()
	{
	}

	private void OnEventOccurs()
	{
    }

    public void Show()
    {
        float random = UnityEngine.Random.value;

        // Random.value lies between 0 and 1 inclusive. A chance of 0.25 passes about a quarter of
        // the time.
        if (generalHintChance >= random && active)
        {
            // A second roll filters the hints: only those whose probability is at or above the
            // roll stay. For example, a roll of 0.6 keeps hints with a probability of 0.6 or more,
            // so hints with higher probability are eligible more often.
            random = UnityEngine.Random.value;
            List<HintListItem> filteredHints = new List<HintListItem>();

            for (int i = 0; i < hints.hints.Count; i++)
            {
                HintListItem hint = hints.hints[i];
                
                if (hint.probability >= random)
                {
                    filteredHints.Add(hint);
                }
            }

            if (filteredHints.Count > 0)
            {
                int triesUsed = 0;
                int triesMax = filteredHints.Count;
                bool foundItem = false;

                // Draws at random until it gets a hint other than the current one. A draw that
                // repeats the current hint removes it and counts as one try, so at most Count
                // tries are made. If the current hint is the only candidate, nothing is shown.
                while (triesUsed != triesMax && !foundItem)
                {
                    HintListItem randomHint = filteredHints[UnityEngine.Random.Range(0, filteredHints.Count)];

                    if (randomHint != _currentHint)
                    {
                        _currentHint = randomHint;
                        foundItem = true;

                        GameRoot.UI.ToggleScreen(ToggleUIObjects.HintsScreen);
                        // Removes any pending handler left by Hide, so a hint shown afterwards is
                        // not followed by a switch to the empty screen.
                        ui.HintHideEvent -= ToggleEmptyScreen;
                        ui.ShowHint(_currentHint.text);
                    }
                    else
                    {
                        filteredHints.Remove(randomHint);
                        triesUsed++;
                    }
                }
            }
        }
    }

    public void Hide()
    {
        ui.HideHint();
        ui.HintHideEvent -= ToggleEmptyScreen;
        // Removing the handler before adding it keeps a single subscription, however many times
        // Hide is called.
        ui.HintHideEvent += ToggleEmptyScreen;
    }

    public void ToggleEmptyScreen()
    {
        // Unsubscribes itself, so the empty screen is shown only once for each Hide.
        ui.HintHideEvent -= ToggleEmptyScreen;
        GameRoot.UI.ToggleScreen(ToggleUIObjects.Empty);
    }

    private void LogMessage(string message)
    {
    }
}
