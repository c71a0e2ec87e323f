/*
 * Inspector data for one playable character: its stats, traits and skins. prefab returns the
 * selected skin's prefab. With no skin selected it returns the first skin's prefab when that
 * exists, and otherwise null.
 */
using UnityEngine;
using System;
using DataTransfer;

[Serializable]
public class CharacterGoodsInfo
{
    public string name;
    public string id;
    public SkinGoodInfo[] skins;


    public DataType trait = DataType.EmptyData;
    public DataType secondaryTrait = DataType.EmptyData;

    public float speed = 3;
    public float health = 1;
    [Range(0f,1f)]
    public float debufInfluence = 1;


    SkinGoodInfo _skin;

    public GameObject prefab
    {
        get
        {
            if (_skin != null)
            {

                return _skin.prefab;
            }
            else
                if ( skins.Length>0 && skins[0].prefab != null)
            {
                return skins[0].prefab;                
            }
            return null;
        }
    }

    /// <summary>
    /// Scans every skin, so when ids repeat the last match wins. An unknown id leaves the current
    /// skin unchanged.
    /// </summary>
    public void SelectSkin(string goodId)
    {
        for (int i = 0; i < skins.Length; i++)
        {
            if (skins[i].id == goodId)
            {
                _skin = skins[i];
            }
        }
    }

}

[Serializable]
public class SkinGoodInfo
{
    public string name;
    public string id;
    public GameObject prefab;

}
