/*
 * Stores a de-duplicated list of used character id strings as a serializable GameData entry. Each
 * time a new id is added, it broadcasts a storage-updated notification through DataRouter.
 */
using System.Collections.Generic;
using UnityEngine;


namespace DataStore
{
	[System.Serializable]
	public class TotalUsedCharactersData : GameData
	{
		private List<string> _ids = new List<string >();

		public TotalUsedCharactersData ()
		{
		}

		public List<string> GetData {
			
			get {
				return _ids;
			}
		}

		public override void TryAddData<TDataType> (TDataType value)
		{
			// Only string values are accepted; any other type throws rather than being converted.
			if (typeof(TDataType) != typeof(string)) {
				throw new UnassignedReferenceException (this + " > Trying to store data in not suitable type!");
			}

			var characterId = (string)System.Convert.ChangeType (value, typeof(string));

			// A duplicate id changes nothing and sends no notification.
			if (!_ids.Contains (characterId)) {				
				_ids.Add (characterId);
				DataTransfer.DataRouter.SendData<bool> (DataTransfer.DataType.UsedHeroesStorageUpdated, true);
			}
		}

		public override TDataType TryGetData<TDataType> () 
		{
			if (typeof(TDataType) != typeof(List<string>)) {
				throw new UnassignedReferenceException (this + " > Trying to store data in not suitable type!");
			}

			// Convert.ChangeType returns the same list instance, so a caller's edits change the
			// stored data.
			return (TDataType)System.Convert.ChangeType (_ids, typeof(TDataType));
		}

		public override void ClearData ()
		{
			// Replaces the list rather than emptying it, so lists returned earlier keep their old
			// contents.
			_ids = new List<string>();
		}
	}
}
