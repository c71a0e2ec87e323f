/*
 * TutorialLevelInfo pairs a world and level index with its tutorials. Tutorialmanager selects the
 * matching level, then a tutorial by objective id, then advances through that tutorial's
 * objectives one call at a time.
 */
using UnityEngine;
using DataTransfer;

[System.Serializable]
public class TutorialLevelInfo
{
    public int worldIndex;
    public int levelIndex;

    public TutorialInfo[] tutorials;
}

public class Tutorialmanager : MonoBehaviour
{
    public TutorialCardBehaviour tutrialCard;
    public TutorialLevelInfo[] tutorialLevels;

    private TutorialLevelInfo _currentLevel;
    private TutorialInfo _currentTutorial;
    private TutorialObjective _currentObjective;

    void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}

    public bool CheckTutorial(int worldId, int levelId)
    {
        foreach (TutorialLevelInfo level in tutorialLevels)
        {
            if (level.levelIndex == levelId && level.worldIndex == worldId)
                return true;
        }

        return false;
    }

    public void StartLevel(int worldId, int levelId)
    {
        foreach (TutorialLevelInfo level in tutorialLevels)
        {
            // There is no break, so with duplicate entries the last match wins; with no match,
            // _currentLevel keeps its earlier value.
            if (level.levelIndex == levelId && level.worldIndex == worldId)
                _currentLevel = level;
        }

        if (_currentLevel == null)
            return;
    }

    public void StartTutorial(string id)
    {
        // Needs StartLevel to have set _currentLevel; the last match wins, and no match leaves the
        // tutorial unchanged.
        foreach (TutorialInfo tutorial in _currentLevel.tutorials)
        {
            if (tutorial.objectiveId == id)
                _currentTutorial = tutorial;
        }
    }

    public void ProcessTutorial()
    {
        if (_currentTutorial == null)
            return;

         _currentObjective = null;

        // With statuses [true, false, false], the second becomes true and current; when all are
        // true, the current objective stays null.
        foreach (TutorialObjective objective in _currentTutorial.objectives)
        {
            if(!objective.status)
            {
                objective.status = true;
                _currentObjective = objective;
                break;
            }
        }
    }

    public bool HasObjective()
    {
        return false;
    }

    public TutorialLevelInfo GetLevel()
    {
        return _currentLevel;
    }

    public TutorialInfo GetTutorial()
    {
        return _currentTutorial;
    }

    public TutorialObjective GetCurrentObjective()
    {
        return _currentObjective;
    }
}
