/*
 * Lookup list of characters. GetGoodById returns the first one with a matching id, or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoodsCollection : MonoBehaviour
{    
    public List<CharacterGoodsInfo> goods;
    
    void Start()
    {

    }

    void Update()
    {

    }

    
    public CharacterGoodsInfo GetGoodById(string id)
    {
        for (int i=0; i < goods.Count; i++)
        {
            var good = goods[i];
            if (good.id == id) return good;
        }

        return null;
    }


    

}
