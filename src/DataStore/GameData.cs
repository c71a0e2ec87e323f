/*
 * Base for saved data slots. Each slot stores a value, returns it as a requested type, and clears.
 */
using System;
using UnityEngine;

namespace DataStore
{
    [Serializable]
    public abstract class GameData
    {
		public abstract void TryAddData<TDataType>(TDataType value);
        public abstract TDataType TryGetData<TDataType>();
        public abstract void ClearData();
    }
}
