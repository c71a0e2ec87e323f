/*
 * Keeps a list of GameData containers, one per concrete type, and persists the whole list with
 * BinaryFormatter to the path in Config.SAVES_DIRECTORY. Init must run first: it creates the list
 * and loads it from disk, or seeds four default containers when no file exists. Typed store, get
 * and clear calls all go through GetDataStorage, which finds the container by type or creates and
 * appends one on first use.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.IO;
using System;

using DataStore;

public class DataStorage : MonoBehaviour
{
	private List <GameData> storedDataList;

	public void Init ()
	{		
		storedDataList = new List<GameData> ();
		Load ();
	}

	public void StoreData<TDataStorage, TDataType>(TDataType value) where TDataStorage : GameData
	{
		GetDataStorage<TDataStorage> ().TryAddData (value);
	}

	public TDataType GetGameData<TDataStorage, TDataType> () where TDataStorage : GameData
	{
		return GetDataStorage<TDataStorage> ().TryGetData<TDataType> ();
	}

	public void ClearGameData<TDataStorage> () where TDataStorage : GameData
	{
		GetDataStorage<TDataStorage> ().ClearData ();

	}

	/// <summary>
	/// Returns the first entry that is an instance of the requested type, so a subclass instance
	/// would also satisfy a request for its base type. After appending a new instance, the list is
	/// searched again, and that search returns the new entry.
	/// </summary>
	private TDataStorage GetDataStorage<TDataStorage>() where TDataStorage : GameData
	{
		for (int i = 0; i < storedDataList.Count; i++) {
			var storedData = storedDataList [i];

			if (storedData is TDataStorage)
				return (TDataStorage)Convert.ChangeType (storedData, typeof(TDataStorage));
		}

		var newData = (TDataStorage)System.Activator.CreateInstance(System.Type.GetType(typeof(TDataStorage).FullName));
		storedDataList.Add (newData);
		for (int i = 0; i < storedDataList.Count; i++) {
			var storedData = storedDataList [i];

			if (storedData is TDataStorage)
				return (TDataStorage)Convert.ChangeType (storedData, typeof(TDataStorage));
		}

		throw new MissingReferenceException ("Data storage " + typeof(TDataStorage).Name + " not exitst!");
	}

	public void SaveAll ()
	{
		SaveData ();
	}
		
	/// <summary>
	/// Overwrites the file with the entire list each time. Nothing is written to disk until SaveAll
	/// is called.
	/// </summary>
	private void SaveData ()
	{
		var formatter = new BinaryFormatter ();
		var file = File.Create (Config.SAVES_DIRECTORY);
		formatter.Serialize (file, storedDataList);
		file.Close ();
	}

	public void Load ()
	{		
		if (File.Exists (Config.SAVES_DIRECTORY)) {
			var formatter = new BinaryFormatter ();
			using (var file = File.Open (Config.SAVES_DIRECTORY, FileMode.Open)) {
				var loadedData = (List <GameData>)formatter.Deserialize (file);

				// A null deserialization result falls back to the default containers.
				if (loadedData == null)
					InitStorageList ();
				else
					storedDataList = loadedData;
			
				file.Close ();
			}
		} else {			
			InitStorageList ();
		}
	}

	/// <summary>
	/// Removes only the file; the in-memory list stays as it is until the next Load.
	/// </summary>
	public void DeleteAll()
	{
		File.Delete (Config.SAVES_DIRECTORY);
	}

	private void InitStorageList ()
	{
		storedDataList.Add (new TotalUsedCharactersData ());
		storedDataList.Add (new SocialActionsData ());
		storedDataList.Add (new AchievementsData ());
		storedDataList.Add (new FirstTimeData ());
	}
}
