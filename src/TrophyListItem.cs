/*
 * Serializable record, editable in Unity's inspector, pairing two prefabs with one achievement
 * string.
 */
using UnityEngine;

[System.Serializable]
public class TrophyListItem
{
	public GameObject splashScreenPrefab;

	public GameObject trophyRoomPrefab;

	[ConnectedAchievement]
	public string achievement;
}
