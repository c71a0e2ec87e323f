/*
 * Measures how many entries the stored used-heroes list holds, out of three, whenever that storage
 * changes.
 */
using System;
using System.Collections.Generic;
using DataStore;
using UnityEngine;

[Serializable]
public class ThreeHeroes : AchievementItem
{
    protected override void InitHook()
    {
        _name = "3 Dogs are better than 1";
        _maxValue = 3;
        listenEvent = DataTransfer.DataType.UsedHeroesStorageUpdated;
        sendEvent = DataTransfer.DataType.ThreeHeroesUpdated;
    }

    protected override void UpdateProgress()
    {
        List<string> usedHeroes = GameRoot.Storage.GetGameData<TotalUsedCharactersData, List<string>>();
        // Two entries give 66.67 and three give 100. A jump to four gives 133, which fails the
        // check and leaves progress unchanged.
        float progress = (float)usedHeroes.Count / _maxValue * 100;

        if (progress > Progress && progress <= 100)
        {
            Progress = progress;
            SendUpdateEvent();
        }
    }
}
