/*
 * Animates a flippable card. On start it finds an Animator, enables the collider and fires the
 * deal trigger, and clicks are forwarded to MouseClickEvent subscribers with the card as sender.
 * ToggleWin plays the ace trigger and spawns the pooled win effect. ToggleLose plays the two
 * trigger, and Dispose plays the remove trigger.
 */
using UnityEngine;
using PathologicalGames;

[RequireComponent (typeof(Collider2D))]
public class FlippingCardAnimationManager : MonoBehaviour
{
    public delegate void MouseClickDelegate (FlippingCardAnimationManager sender);
    public event MouseClickDelegate MouseClickEvent;

	public Animator animator;
	public int cardId;
	public int aceHash = 0;
	public int twoHash = 0;
	public int dealHash = 0;
	public int removeHash = 0;

	public Transform winEffect;

	public void Start ()
	{
		Init ();		
	}

	public void Init ()
	{
        FindAnimator ();
        GetComponent<Collider2D> ().enabled = true;
		aceHash	= Animator.StringToHash ("Ace");
		twoHash = Animator.StringToHash ("Two");
		dealHash = Animator.StringToHash ("Deal");
		removeHash = Animator.StringToHash ("Remove");

		animator.SetTrigger (dealHash);
	}

    /// <summary>
    /// Keeps an Inspector-assigned animator and searches only when none is set;
    /// GetComponentInChildren also checks this object itself.
    /// </summary>
    private void FindAnimator()
    {
        if (animator == null) {
            animator = gameObject.GetComponentInChildren<Animator> ();
        }
    }

    /// <summary>
    /// Unity calls this only when both press and release land on this collider.
    /// </summary>
    private void OnMouseUpAsButton()
    {
        SendClickEvent ();
    }

    private void SendClickEvent()
    {
        if (MouseClickEvent != null) {
            MouseClickEvent (this);
        }
    }

    private void Disable()
    {
        GetComponent<Collider2D> ().enabled = false;
    }

	public void ToggleWin ()
	{
		animator.SetTrigger (aceHash);  
		SpawnVFX ();
	}

	public void ToggleLose ()
	{
		animator.SetTrigger (twoHash);
	}

    public void SpawnVFX()
    {
        // The effect is parented to this transform, so it moves with the card.
        PoolManager.Pools [PoolName.VISUAL_EFFECTS].Spawn (winEffect, transform.position, transform.rotation, transform);
    }

	public void Dispose ()
	{		
		animator.SetTrigger (removeHash);
	}
}
