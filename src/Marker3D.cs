/*
 * Places a UI widget over a 3D target and scales and tints it by the camera's distance to that
 * target. The target's position is projected to viewport space through the camera that renders the
 * target's layer. It is then turned back into a world point through the camera that renders the
 * marker's layer, which puts the widget over the target on screen. The marker is shown only when
 * the projected z is not negative and the distance is above startDistance and at most endDistance.
 * Within that band a factor runs from 1 near startDistance to 0 at endDistance, and it drives both
 * size and color. Hide and Show switch the widget and all of its child widgets together.
 */
using UnityEngine;
using System;


[RequireComponent(typeof(UIWidget))]
public class Marker3D : MonoBehaviour {

    public Transform targetTransform;

    UIWidget widget;

    /// <summary>
    /// At or below this distance the factor is 1, but the marker is hidden.
    /// </summary>
    public float startDistance = 100f;

    /// <summary>
    /// Above this distance the marker is hidden; at or above it the factor is 0.
    /// </summary>
    public float endDistance = 200f;

    float targetDistance = 0f;

	public bool inverseSize;

	/// <summary>
	/// Lower bound of sizeFactor, which runs from minSize up to 1.
	/// </summary>
	public float minSize = 0.3f;
	
    /// <summary>
    /// Full-size dimensions. When left at zero, OnEnable takes them from the widget's current width
    /// and height.
    /// </summary>
    public Vector2 size = Vector2.zero;
    public Vector2 offset = Vector2.zero;

    public Color startColor = Color.white;
    public Color endColor = Color.white;

	// Use this for initialization
	void OnEnable () {
        widget = GetComponent<UIWidget>();

        if (size.x == 0 && size.y == 0)
        {
            size = new Vector2(widget.width, widget.height); 
        }

        targetDistance = 0;
    }
	
	// Update is called once per frame
	void Update () {
    }

    void UpdateByTransform()
    {
        targetDistance = 0;
        if (targetTransform == null)
        {
            return;
        }

        Camera targetCamera = NGUITools.FindCameraForLayer( targetTransform.gameObject.layer );
        Camera cameraForMarker = NGUITools.FindCameraForLayer( gameObject.layer );

        Vector3 viewportPoint = targetCamera.WorldToViewportPoint(targetTransform.position);
        viewportPoint = cameraForMarker.ViewportToWorldPoint(viewportPoint);

        float distance = Vector3.Distance(targetCamera.transform.position, targetTransform.position);
        // The widget.enabled checks mean Hide and Show walk the child widgets only when visibility
        // actually changes, not every call.
        if (viewportPoint.z < 0 || distance > endDistance  || distance <= startDistance )
        {
            if (widget.enabled)
            {
                Hide();
            }
        }
        else
        {
            if (!widget.enabled)
            {
                Show();
            }
        }
            
        // The z value is dropped before placement, so the marker's position always has z 0.
        viewportPoint.z = 0;

        transform.position = viewportPoint;


        // Example: with startDistance 100 and endDistance 200, a distance of 150 gives
        // (200-150)/(200-100) = 0.5.
        float factor = Mathf.Clamp01( distance <= startDistance ? 1 : distance >= endDistance ? 0 : (endDistance-distance)/(endDistance-startDistance) );


        // With minSize 0.3 and factor 0.5, sizeFactor is 0.3 + 0.5 * 0.7 = 0.65. With inverseSize
        // set, nearer targets shrink instead of grow.
        float sizeFactor = minSize + ( inverseSize ? 1 - factor : factor ) * ( 1 - minSize );
        
        widget.SetDimensions(Mathf.RoundToInt(size.x * sizeFactor), Mathf.RoundToInt(size.y * sizeFactor));

        // Blends from endColor to startColor, so factor 1 (near) gives startColor and factor 0
        // gives endColor.
        widget.color = Color.Lerp(endColor, startColor, factor);

        targetDistance = distance;
    }

    /// <summary>
    /// Places the marker over inputPosition instead of the target. Distance, and so visibility,
    /// size and color, still come from targetTransform's position.
    /// </summary>
    public void UpdateByPosition(Vector3 inputPosition)
    {
        targetDistance = 0;
        if (targetTransform == null)
        {
            return;
        }

        Camera targetCamera = NGUITools.FindCameraForLayer(targetTransform.gameObject.layer);
        Camera cameraForMarker = NGUITools.FindCameraForLayer(gameObject.layer);

        Vector3 viewportPoint = targetCamera.WorldToViewportPoint(inputPosition);
        viewportPoint = cameraForMarker.ViewportToWorldPoint(viewportPoint);
        

        float distance = Vector3.Distance(targetCamera.transform.position, targetTransform.position);
        if (viewportPoint.z < 0 || distance > endDistance || distance <= startDistance)
        {
            if (widget.enabled)
            {
                Hide();
            }
        }
        else
        {
            if (!widget.enabled)
            {
                Show();
            }
        }

        viewportPoint.z = 0;

        transform.position = viewportPoint;


        float factor = Mathf.Clamp01(distance <= startDistance ? 1 : distance >= endDistance ? 0 : (endDistance - distance) / (endDistance - startDistance));


        float sizeFactor = minSize + (inverseSize ? 1 - factor : factor) * (1 - minSize);

        widget.SetDimensions(Mathf.RoundToInt(size.x * sizeFactor), Mathf.RoundToInt(size.y * sizeFactor));

        widget.color = Color.Lerp(endColor, startColor, factor);

        targetDistance = distance;
    }

    /// <summary>
    /// Distance recorded by the last update. It is 0 after OnEnable or when there is no target.
    /// </summary>
    public float distanceToTarget
    {
        get { return targetDistance; }
        set { }
    }

    public void Hide()
    {
        widget.enabled = false;
        
        Array.ForEach(gameObject.GetComponentsInChildren<UIWidget>(), childWidget => childWidget.enabled = false);
    }

    public void Show()
    {
        widget.enabled = true;
        Array.ForEach(gameObject.GetComponentsInChildren<UIWidget>(), childWidget => childWidget.enabled = true);
    }
}
