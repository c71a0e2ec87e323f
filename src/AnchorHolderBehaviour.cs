/*
 * Runs an anchor carried by a holder animation. Init mirrors the holder by direction, records the
 * anchor's start position, and wires a hold timer whose end makes the holder drop the anchor,
 * while the holder's orb release raises HoldEndEvent. Restore returns the anchor to that position,
 * makes it kinematic and re-runs Init.
 */
using UnityEngine;

public class AnchorHolderBehaviour : AnchorBehaviour
{
	public DragonAnimationManager holder;
	public Transform anchor;
	public DirectionSign direction;

	private Vector3 _defaultScale;

	private Vector3 _anchorStartPosition;
    public bool dropAnchor = true;

	void Start()
	{
		Init();
	}

	public override void Init()
	{
		// The scale is captured only once, so repeated Init calls from Restore mirror from the
		// first captured scale, not an already flipped one.
		if(_defaultScale == Vector3.zero)
		{
			_defaultScale = holder.transform.localScale;
		}

		if(direction == DirectionSign.Negative)
		{
			holder.transform.localScale = new Vector3(-_defaultScale.x, holder.transform.localScale.y, holder.transform.localScale.z);
		}
		else
		{
			holder.transform.localScale = new Vector3(_defaultScale.x, holder.transform.localScale.y, holder.transform.localScale.z);
		}

		_anchorStartPosition = anchor.transform.localPosition;

		_holdTimer = new Timer();
		_holdTimer.onTimeUp += DropAnchor;
		_holdTimer.SetTimeLimit = holdTime;
		
		holder.InitHashIds();
		// Removing before adding keeps repeated Init calls from subscribing OnHoldEnd twice; the
		// repeated DogVision subscription is likewise ignored by DataRouter when already present.
		holder.OrbReleasedEvent -= OnHoldEnd;
		holder.OrbReleasedEvent += OnHoldEnd;

        DataTransfer.DataRouter.SubscribeTo(DataTransfer.DataType.DogVision, OnShowAttachArea);
	}

	public override Transform GetConnectPoint
	{
		get
		{
			// Unlike the base, there is no fallback to this transform.
			return connectPoint;
		}
	}

	public override void Unhook()
	{
        if (dropAnchor)
        {
            anchor.GetComponent<Rigidbody2D>().isKinematic = false;
            GetComponent<TransformMover>().canMove = false;
        }
	}

	private void DropAnchor()
	{
		holder.DropAnchor(true);
	}

	public override void Restore()
	{
		anchor.transform.localPosition = _anchorStartPosition;
		anchor.GetComponent<Rigidbody2D>().isKinematic = true;
		Init();
		holder.Idle();
	}

	public Transform SetTarget
	{
		set
		{
			holder.target = value;
		}
	}
}
