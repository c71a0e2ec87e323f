/*
 * Each time the object is enabled, shows or hides four achievement icons for the current level.
 * The level's info is looked up by its ID, and the coins, rare item, powerup and revive scores
 * each switch one icon.
 */
using UnityEngine;
using Soomla.Levelup;

public class GameOverUI : MonoBehaviour 
{
	public GameObject coins;
	public GameObject rare;
	public GameObject powerup;
	public GameObject revive;

	void OnEnable () 
	{
		Init();
	}

	public void Init()
	{
		ShowAchievementIcons();
	}

	public void ShowAchievementIcons()
	{
		Soomla.Levelup.Level level = GameRoot.Level.GetCurrentLevel();
		WorldInfo world = GameRoot.Level.GetCurrentWorldInfo();
		LevelInfo info = world.GetLevelInfoById(level.ID);

		SetIcon(level, info.GetCoinsScoreId(),    coins);
		SetIcon(level, info.GetRareItemScoreId(), rare);
		SetIcon(level, info.GetPowerupScoreId(),  powerup);
		SetIcon(level, info.GetReviveScoreId(),   revive);
	}

	/// <summary>
	/// The icon is active only when the score exists in the level's Scores dictionary and its
	/// record is exactly 100; a missing score also hides it.
	/// </summary>
	void SetIcon(Soomla.Levelup.Level level, string scoreId, GameObject icon)
	{
		Soomla.Levelup.Score aScore;
		
		if(level.Scores.TryGetValue(scoreId, out aScore)){
			
			if(aScore.Record == 100){
				
				icon.SetActive(true);
			}else{			
				icon.SetActive(false);		
			}
		}else{		
			icon.SetActive(false);
		}	
	}
}
