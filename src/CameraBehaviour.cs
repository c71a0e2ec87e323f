/*
 * Places the camera in each LateUpdate at the target position plus offset, then shifts it along
 * its local right axis by speed times frame time. It raises OutOfViewEvent whenever the target is
 * below the bottom edge of the main camera's view. Calibrate applies the same placement on demand,
 * and SetTarget also points the audio listener follower at the new target.
 */
using UnityEngine;
using System;

public class CameraBehaviour : MonoBehaviour
{
	public delegate void OutOfViewDelegate();
	public event OutOfViewDelegate OutOfViewEvent;

	public Transform target;
	public Vector3 offset;
	public float speed;
	public bool ignoreY;
	public bool ignoreOffset;

	public TransformFollower audioListenerFollower;
	private Vector3 _targetPosition; 
	private Vector3 _followPosition;
	private Vector3 _startPoint;
	private bool _calibrated = false;
	
	void Start()
	{

	}
	
	void Update()
	{

	}

	public void Calibrate()
	{
		// Multiplying by 0 when ignoreY is set drops the target's height: target (5, 3, 0) with
		// offset (2, 1, -10) gives (7, 1, -10) before the shift.
		_targetPosition.Set(target.position.x, target.position.y * Convert.ToInt32(!ignoreY), target.position.z);

		_followPosition = _targetPosition + offset;

		transform.position = _followPosition;
		transform.Translate(Vector3.right * speed * Time.deltaTime);
		CheckTargetLowBorder();
	}
	
	void LateUpdate()
	{
		// Calibrate has no such check and needs a target set first.
		if (target == null)
		{
			return;
		}

		_targetPosition.Set(target.position.x, target.position.y * Convert.ToInt32(!ignoreY), target.position.z);

		_followPosition = _targetPosition + offset;

		transform.position = _followPosition;
		transform.Translate(Vector3.right * speed * Time.deltaTime);
		CheckTargetLowBorder();
	}
	
	private void CheckTargetOutSafeBorder()
	{
		Vector2 safeBorderLow = new Vector2(0,
		                                    Camera.main.ViewportToWorldPoint(new Vector3(0, 0.2f, 0)).y);

		if (target.position.y < safeBorderLow.y)
		{
			// Eases offset.y toward the start point's y plus how far the target sits below the
			// line at 20% of the viewport height.
			offset.y = Mathf.Lerp(offset.y, _startPoint.y + (target.position.y - safeBorderLow.y), speed * Time.deltaTime);
		}
	}

	private void CheckTargetLowBorder()
	{
		// Fires on every frame the target stays below the view, not just once.
		if (target.position.y < Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).y)
		{
			OnOutOfView();
		}
	}

	private void OnOutOfView()
	{
		if(OutOfViewEvent != null)
		{
			OutOfViewEvent();
		}
	}

	public Transform SetTarget
	{
		set
		{
			audioListenerFollower.positionDonor = value;
			target = value;
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawLine(Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)),
		                Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)));
		Gizmos.DrawLine(Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)),
		                Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0)));
		Gizmos.DrawLine(Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0)),
		                Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0)));
		Gizmos.DrawLine(Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0)),
		                Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)));

		Gizmos.DrawLine(Camera.main.ViewportToWorldPoint(new Vector3(0, 0.15f, 0)),
		                Camera.main.ViewportToWorldPoint(new Vector3(1, 0.15f, 0)));
	}
}
