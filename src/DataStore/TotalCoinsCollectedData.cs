/*
 * Running total of collected coins. TryAddData accepts only float and adds it to the total; adding
 * 3 then 2.5 gives 5.5, and negative values lower it. TryGetData has no type check and converts
 * the total to whatever type is asked. An int request turns 5.5 into 6 by Convert's
 * round-half-to-even.
 */
using System;
using UnityEngine;


namespace DataStore
{
    [Serializable]
    public class TotalCoinsCollectedData : GameData
    {
        private float _totalCollectedCoins;

        public float GetData{ get { return _totalCollectedCoins; } }

        public override void TryAddData<TDataType>(TDataType value)
        {
            if (typeof(TDataType) != _totalCollectedCoins.GetType())
                throw new UnassignedReferenceException(this + " > Trying to store data in not suitable type!");

            _totalCollectedCoins += (float)Convert.ChangeType(value, typeof(float));
         }

        public override TDataType TryGetData<TDataType>()
        {
            return (TDataType)Convert.ChangeType(_totalCollectedCoins, typeof(TDataType));
        }

        public override void ClearData()
        {
            _totalCollectedCoins = 0;
        }
    }
}
