/*
 * Asset holding a list of achievement type names and their splash prefabs, searched for the entry
 * whose type matches a given achievement.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[CreateAssetMenu(menuName = "Achievements/TrophyList")]
public class TrophyList : ScriptableObject {
	
	public List<TrophyListItem> list;

	public GameObject GetSplashPrefab(AchievementItem achievement)
	{
		for (int i = 0; i < list.Count; i++) 
		{
			var trophyItem = list [i];
			// An unresolvable name yields null, which never matches; only the exact runtime type
			// matches, not a base type.
			Type type = Type.GetType(trophyItem.achievement);
			if(type == achievement.GetType())
			{
				return trophyItem.splashScreenPrefab;
			}
		}

		return null;
	}
}
