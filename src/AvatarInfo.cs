/*
 * Base avatar for a Spine character. It holds attach points and projectile prefabs and keeps at
 * most one projectile at a time. SpawnProjectile creates the projectile under projectilePlace,
 * MoveProjectile unparents it and eases it toward a position on each call, and DespawnProjectile
 * destroys it. EquipGun and UnequipGun are empty here; subclasses override them.
 */
using UnityEngine;
using Spine.Unity;

[RequireComponent(typeof(SkeletonRenderer))]
public class AvatarInfo : MonoBehaviour
{
    public Transform hookArm;
    public Transform projectilePlace;
    public Transform ropePlace;

    public GameObject projectilePrefab;
    public GameObject lethalProjectilePrefab;

    public PlaylistType playListType;


    protected SkeletonRenderer _skeletonRenderer;    
    protected GameObject _projectile;
    protected Vector2 _destination;

	public float projectileSpeed = 15f;    

	void Start () {
        Init();
    }
    
    public virtual void Init()
    {
        _skeletonRenderer = GetComponent<SkeletonRenderer>();
        
    }


    public virtual void EquipGun()
    {
        
    }

    public virtual void UnequipGun()
    {
        
    }

    public virtual void SpawnProjectile()
    {
        // The guard means repeated calls keep the existing projectile rather than making another.
        if (!_projectile)
        {
            _projectile = Instantiate(projectilePrefab, projectilePlace.position, Quaternion.identity);
            _projectile.transform.parent = projectilePlace;
            _projectile.transform.rotation = Quaternion.identity;
        }
    }

    public virtual Vector2 SetDestination {set { _destination = value; } }

    public virtual void MoveProjectile(Vector2 position)
    {
        if (_projectile)
        {
            // Unparenting stops the projectile from following projectilePlace while it moves.
            _projectile.transform.parent = null;
            _projectile.transform.position = Vector2.Lerp(_projectile.transform.position, position, Time.deltaTime * projectileSpeed);
        }
    }

    public virtual void DespawnProjectile()
    {
        if (_projectile)
        {
            Destroy(_projectile);
        }
    }
}
