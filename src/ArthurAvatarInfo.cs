/*
 * Avatar for a character whose gun is shown and hidden through a SpriteAttacher. Its projectile
 * moves toward the stored destination. Init must run before EquipGun or UnequipGun, because Init
 * fetches the attacher. Apply builds a region attachment from atlasAsset and places it in a
 * skeleton slot, and Discard empties that slot.
 */
using UnityEngine;
using Spine.Unity;
using Spine.Unity.Modules;

public class ArthurAvatarInfo : AvatarInfo
{

    public AtlasAsset atlasAsset;
    SpriteAttacher _spriteAttacher;
    [SpineSlot]
    public string gunSlot;
    [SpineAtlasRegion]
    public string gunRegion;

    [SpineSlot]
    public string projectileSlot;
    [SpineAtlasRegion]
    public string projectileRegion;
    
    Spine.Atlas _atlas; 

    public override void Init()
    {
        base.Init();
        _spriteAttacher = GetComponent<SpriteAttacher>();
        
    }

    public override void EquipGun()
    {        
        _spriteAttacher.Attach();
    }

    public override void UnequipGun()
    {
        _spriteAttacher.Detach();
    }

    void Update()
    {
        // While a projectile exists and a destination is set, its rotation is reset to identity
        // every frame. A zero destination counts as unset.
        if (_projectile && _destination != Vector2.zero)
        {
            _projectile.transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Moves toward _destination, which SetDestination stores. The position argument plays no part.
    /// </summary>
    public override void MoveProjectile(Vector2 position)
    {
        if (_projectile)
        {
            _projectile.transform.parent = null;
            // Each call closes deltaTime * projectileSpeed of the remaining gap. Example: 0.02 *
            // 15 = 0.3 of the gap per frame at 50 fps.
            _projectile.transform.position = Vector2.Lerp(_projectile.transform.position, _destination, Time.deltaTime * projectileSpeed);
        }
    }

    void Apply(SkeletonRenderer skeletonRenderer, string region, string slot)
    {
        _atlas = atlasAsset.GetAtlas();
       
        var attachLoader = new Spine.AtlasAttachmentLoader(new[] { _atlas });

        var scale = skeletonRenderer.skeletonDataAsset.scale;
        
        Spine.RegionAttachment attachment = attachLoader.NewRegionAttachment(null, region, region);
        // Sized from the region's original pixels times the skeleton data scale. Example: a
        // 100-pixel region at scale 0.01 is 1 unit wide.
        attachment.Width = attachment.RegionOriginalWidth * scale;
        attachment.Height = attachment.RegionOriginalHeight * scale;
        attachment.SetColor(new Color(1, 1, 1, 1));        
        attachment.UpdateOffset();
        
        Spine.Slot skelSlot = skeletonRenderer.skeleton.FindSlot(slot);
        skelSlot.Attachment = attachment;
    }
    
    void Discard(SkeletonRenderer skeletonRenderer, string region, string slot)
    {
        Spine.Slot skelSlot = skeletonRenderer.skeleton.FindSlot(slot);        
        skelSlot.Attachment = null;
    }
}
