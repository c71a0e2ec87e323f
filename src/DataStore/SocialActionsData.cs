/*
 * Keeps the set of social actions the player has done. TryAddData takes a single SocialActionType.
 * It adds the action only when missing and broadcasts SocialActionsStorageUpdated only for a new
 * entry. TryGetData requires List<SocialActionType> and throws for any other type. ClearData
 * empties the list in place and broadcasts nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
namespace DataStore
{
    [Serializable]
    public class SocialActionsData : GameData
    {
        /// <summary>
        /// Being public, Unity's serializer includes it. TryAddData never adds an action that is
        /// already present.
        /// </summary>
        public List<SocialActionType> _data = new List<SocialActionType>();

        
        public override void TryAddData<TDataType>(TDataType value)
        {
            if (typeof(TDataType) != typeof(SocialActionType))
                throw new UnassignedReferenceException(this + " > Trying to store data in not suitable type!");

            var action = (SocialActionType)Convert.ChangeType(value, typeof(SocialActionType));

            if (!_data.Contains(action))
            {
                _data.Add(action);
                DataTransfer.DataRouter.SendData(DataTransfer.DataType.SocialActionsStorageUpdated, true);
            } 
                
        }

        public override TDataType TryGetData<TDataType>()
        {
            if (typeof(TDataType) != typeof(List<SocialActionType>))
                throw new UnassignedReferenceException(this + " > Trying to get data in not suitable type!");


            return (TDataType)Convert.ChangeType(_data, typeof(TDataType));
        }

        public override void ClearData()
        {
            _data.Clear();
        }
    }

}
