/*
 * Draws a two-point line and breaks it when a linecast along it hits a collider on contactLayers:
 * the break plays a sound, raises OnBreakEvent and spawns the break effect at the hit point.
 */
using UnityEngine;
using PathologicalGames;

[RequireComponent (typeof(LineRenderer))]
public class LineBehaviour : MonoBehaviour
{
	public delegate void BreakDelegate();
	public event BreakDelegate OnBreakEvent;

	public LayerMask contactLayers;
	private LineRenderer _lineRenderer;

    public GameObject breakEffect;
    public SoundManager sound;

	// Use this for initialization
	void Start ()
	{
		// Cached here, so SetPositions needs Start to have run first.
		_lineRenderer = GetComponent<LineRenderer>();
	}

	public void SetPositions(Vector3 start, Vector3 end)
	{
		_lineRenderer.SetPosition(0, start);
		_lineRenderer.SetPosition(1, end);

		// Only the first hit along the line is tested, and the check repeats on every call, so a
		// line held across an obstacle breaks again each time.
		RaycastHit2D hit = Physics2D.Linecast(start, end, contactLayers);
		
		if(hit.collider)
		{
			// A hit on a lethal bat projectile is ignored and the line stays whole.
			if (hit.collider.GetComponent<BatProjectileBehaviour> () && hit.collider.GetComponent<BatProjectileBehaviour>().IsLethal)
			{
				return;
			}

            PlaySound(PlaylistType.Destroy, false);

			OnBreak();
            PoolManager.Pools[PoolName.VISUAL_EFFECTS].Spawn(breakEffect.transform, hit.point, Quaternion.identity);
		}
	}

    public void PlaySound(PlaylistType playlistType, bool oneShot = false)
    {
        if(sound != null)
        {
            sound.Play(playlistType, oneShot);
        }
    }
	
	private void CheckIntersectionsBetween()
	{
	
	}
	
	protected virtual void OnBreak()
	{
		if(OnBreakEvent != null)
		{
			OnBreakEvent();
		}
	}
}
