/*
 * Tracks the selected character from goods. Init selects the entry at defaultGoodIndex.
 * TrySelectGood selects by id; when no id matches, it logs an error and falls back to the good
 * with id "0", or null if there is none. The getters read the selection, so Init or TrySelectGood
 * must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipableGoodsManager : MonoBehaviour
{

    CharacterGoodsInfo _selectedGoodInfo;
    public int defaultGoodIndex;

    public List<CharacterGoodsInfo> goods;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Init()
    {
        _selectedGoodInfo = goods[defaultGoodIndex];
    }

    public void TrySelectGood(string id)
    {

        for (int i = 0; i < goods.Count; i++)
        {
            if (goods[i].id == id)
            {
                _selectedGoodInfo = goods[i];
                return;
            }
        }
        Debug.LogError(this + "can't find good by ID " + id);
        _selectedGoodInfo = goods.Find(good => good.id == "0");
    }

    public string GetGoodId { get { return _selectedGoodInfo.id; } }

    public GameObject GetGoodPrefab { get { return _selectedGoodInfo.prefab; } }

    public CharacterGoodsInfo GetGoodInfo { get { return _selectedGoodInfo; } }
}
