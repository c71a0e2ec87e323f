/*
 * Stores the achievement list as one whole value. TryAddData accepts only List<AchievementItem>;
 * it replaces the stored list and broadcasts AchievementsStorageUpdated. TryGetData returns that
 * list. Any other type argument makes either method throw. ClearData swaps in a new empty list and
 * broadcasts nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DataStore
{
    [Serializable]
    public class AchievementsData : GameData
    {
        private ICollection<AchievementItem> _achievements = new List<AchievementItem>();

        public override void TryAddData<TDataType>(TDataType value)
        {
            if (typeof(TDataType) != typeof(List<AchievementItem>))
                throw new UnassignedReferenceException(this + " > Trying to store data in not suitable type!");

            _achievements = (List<AchievementItem>)Convert.ChangeType(value, typeof(List<AchievementItem>));
            DataTransfer.DataRouter.SendData(DataTransfer.DataType.AchievementsStorageUpdated, true);
        }

        public override TDataType TryGetData<TDataType>()
        {
            if (typeof(TDataType) != typeof(List<AchievementItem>))
                throw new UnassignedReferenceException(this + " > Trying to store data in not suitable type!");


            return (TDataType)Convert.ChangeType(_achievements, typeof(TDataType));
        }

        public override void ClearData()
        {
            _achievements = new List<AchievementItem>();
        }
    }
}
