/*
 * Avatar whose gun is the projectile itself. Equipping spawns it at projectilePlace, and
 * unequipping destroys it.
 */
using UnityEngine;
using Spine.Unity.Modules;

[RequireComponent(typeof(SpriteAttacher))]
public class HayaAvatarInfo : AvatarInfo
{    
    SpriteAttacher _spriteAttacher;

    public override void Init()
    {
        base.Init();
        _spriteAttacher = GetComponent<SpriteAttacher>();
    }
    public override void EquipGun()
    {
        SpawnProjectile();
    }

    public override void UnequipGun()
    {
        DespawnProjectile();
    }
}
