/*
 * Only declares abstract members, with no state or default behaviour, so each platform subclass
 * must override every one.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System;

///
/// Where possible ids should always be exposed as constants.
///
public abstract class GameServiceManager {

	public abstract void Init();

	public abstract void SubmitAchievementProgress(string id, float value, Action<bool> callback);

	public abstract void SubmitScoreProgress(string id, float value);

	/// <summary>
	/// Returns void and takes no callback, so the list can only reach callers through the
	/// subclass's own means.
	/// </summary>
	public abstract void GetAchievementsList();

	public abstract void GetScoresList();

	public abstract void SignIn();

	public abstract void SignOut();



}//end GameServiceManager
