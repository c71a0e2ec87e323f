/*
 * Sends custom events through Unity Analytics. When firstTime is set, it checks a first-time
 * record in the game's data storage so that an event name is sent only once.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;
using DataStore;

public sealed class AnalyticsManager
{
	private static volatile AnalyticsManager _instance;
	private static object _syncRoot = new object ();

	/// <summary>
	/// Double-checked lock: the second null test inside the lock stops two threads that both saw
	/// null from each creating and initializing an instance.
	/// </summary>
	private static AnalyticsManager GetInstance()
	{		
		if (_instance == null) {			
			lock (_syncRoot) {				
				if (_instance == null) {
					_instance = new AnalyticsManager ();
					_instance.Initialize ();
				}
			}
		}

		return _instance;
	}

	public void Initialize ()
	{
	}


	public static void SendEvent (string eventName, Dictionary<string, object> eventData, bool firstTime = false)
	{
		if (firstTime) {
			var firstSaveData = GameRoot.Storage.GetGameData<FirstTimeData, Dictionary<string, bool>> ();
			var value = false;

			// If the event name is missing from the first-time record, nothing is sent. Only an
			// entry that is present with value false is sent, with the first-time suffix, after
			// which the name is stored and all data is saved.
			if (firstSaveData.ContainsKey (eventName)) {				
				firstSaveData.TryGetValue (eventName, out value);

				if (!value) {					
					Analytics.CustomEvent (eventName + Prefs.FIRST_TIME_POSTFIX, eventData);
					GameRoot.Storage.StoreData<FirstTimeData, string> (eventName);
					GameRoot.Storage.SaveAll ();
				}
			}		
		} else {			
			Analytics.CustomEvent (eventName, eventData);
		}
	}
}
