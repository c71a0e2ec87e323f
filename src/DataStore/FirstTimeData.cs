/*
 * Records which of a fixed set of events have happened at least once, keyed by DataType name.
 * TryAddData takes an event name as a string. If the name is tracked and still false, it flips to
 * true and FirsTimeEventOccured is broadcast with the name, so each event is announced once. Names
 * outside the table are ignored rather than added. TryGetData returns the whole name-to-flag
 * dictionary. ClearData empties the dictionary instead of resetting the flags to false, so
 * afterwards no event is tracked until a new instance is made.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DataStore
{
    [Serializable]
    public class FirstTimeData : GameData
    {
        
        private Dictionary<string, bool> _events;

        public FirstTimeData()
        {
            // Keys are enum names from ToString, so a caller must pass the matching DataType name
            // for the event to count.
            _events = new Dictionary<string, bool>
            {
                {DataTransfer.DataType.PlayButtonPressed.ToString(), false},
                {DataTransfer.DataType.WorldSelect.ToString(), false},
                {DataTransfer.DataType.LevelSelect.ToString(), false},
                {DataTransfer.DataType.LevelStart.ToString(), false},
                {DataTransfer.DataType.LevelComplete.ToString(), false},
                {DataTransfer.DataType.GoToNextLevel.ToString(), false},
                {DataTransfer.DataType.TutorialComplete.ToString(), false},
                {DataTransfer.DataType.PowerActivated.ToString(), false},
                {DataTransfer.DataType.PowerBought.ToString(), false},
                {DataTransfer.DataType.SkinChanged.ToString(), false}
            };
        }

      
        public override void TryAddData<TDataType>(TDataType value)
        {
            if (typeof(TDataType) != typeof(string))
                throw new UnassignedReferenceException(this + " > Trying to store data in not suitable type!");

            var eventName = (string)Convert.ChangeType(value, typeof(string));
            bool eventState = false;
            if (_events.ContainsKey(eventName))
            {
                _events.TryGetValue(eventName, out eventState);
                if(eventState != true)
                {
                    _events[eventName] = true;
                    DataTransfer.DataRouter.SendData(DataTransfer.DataType.FirsTimeEventOccured, eventName);
                }
            }
                
        }

        public override TDataType TryGetData<TDataType>()
        {
            if (typeof(TDataType) != typeof(Dictionary<string, bool>))
                throw new UnassignedReferenceException(this + " > Trying to store data in not suitable type!");


            return (TDataType)Convert.ChangeType(_events, typeof(TDataType));
        }

        public override void ClearData()
        {
             _events = new Dictionary<string, bool>();
        }
    }
}
