/*
 * DamageManager is a scene singleton that builds damage dealers of a requested type and gives each
 * one a success effect. The effect comes from damagesList where an entry's type name matches the
 * dealer's type, and defaultVFX is used otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DamageManager : MonoBehaviour
{
    public List<DamageInfo> damagesList;
    public Transform defaultVFX;

    public static DamageManager instance { get; private set; }

    void Awake()
    {
        instance = this;
    }

    public TDamageDealer GetDamageDealer<TDamageDealer>() where TDamageDealer : DamageDealer
    {
        DamageDealer damageDealer = (DamageDealer) Activator.CreateInstance(typeof(TDamageDealer));
        Transform successVFX = defaultVFX;
        foreach (var item in damagesList)
        {
            var type = Type.GetType(item.damageType);
            // Matches against the type named by the dealer's ToString(); when several entries
            // match, the last one wins.
            if (type == Type.GetType(damageDealer.ToString()))
            {
                successVFX = item.successVFX;
            }
        }
        damageDealer.Initialize(successVFX);
        return (TDamageDealer)(object)damageDealer;
    }
}
