/*
 * Avatar that spawns its projectile on equip. On unequip it detaches its SpriteAttacher sprite and
 * then destroys the projectile, so Init must have fetched the attacher first.
 */
using UnityEngine;
using Spine.Unity.Modules;

[RequireComponent(typeof(SpriteAttacher))]
public class WyattAvatarInfo : AvatarInfo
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
        _spriteAttacher.Detach();
        DespawnProjectile();
    }
}
