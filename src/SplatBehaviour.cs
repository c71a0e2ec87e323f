/*
 * Runs a one-shot splat effect. Init records the sprite color, scale and alpha, then shrinks the
 * object to zero. Show tweens it to a random scale and rotation; when the scale tween finishes,
 * Fade tweens the public alpha to zero and then raises DestroyEvent. Update writes alpha into the
 * material color every frame, which makes the fade visible. Dispose restores the recorded scale
 * and alpha and kills this object's tweens.
 */
#region

using Holoville.HOTween;
using UnityEngine;

#endregion

public class SplatBehaviour : MonoBehaviour
{
    private Color _currentColor;
    private Vector3 _defaultScale;
    private float _defaultAlpha;


    /// <summary>
    /// Fade drives this toward 0 by name; Update copies it into the material every frame.
    /// </summary>
    public float alpha = 1;
    public float fadeTime;
    public float minScaleX = 0.5f;
    public float maxScaleX = 1f;
    public float minScaleY = 0.5f;
    public float maxScaleY = 1f;

    public event DestructionDelegate DestroyEvent;


    private void Start()
    {
    }

    public void Init()
    {
        _currentColor = GetComponent<SpriteRenderer>().color;
        _defaultScale = transform.localScale;
        _defaultAlpha = alpha;
        // Scale zero hides the splat until Show grows it.
        transform.localScale = Vector3.zero;
    }

    public void Show()
    {
        var tween = GetComponent<HOTweenComponent>();
        // Without a HOTweenComponent on the object, nothing animates, so Fade and DestroyEvent
        // never follow.
        if (tween != null)
        {
            // With the default bounds, x and y each fall between 0.5 and 1, and z stays 1.
            var scale = new Vector3(Random.Range(minScaleX, maxScaleX), Random.Range(minScaleY, maxScaleY), 1);
            var scaleOptions = new TweenParms();
            scaleOptions.Prop("localScale", scale);
            scaleOptions.Ease(EaseType.EaseInOutElastic);
            // The fade starts only when this 0.1-second scale tween completes; the rotation tween
            // has no callback.
            scaleOptions.OnComplete(Fade);
            HOTween.To(transform, 0.1f, scaleOptions);

            // The integer Random.Range excludes its maximum, so the angle is a whole number of
            // degrees from 0 to 180.
            var rotation = Quaternion.Euler(0, 0, Random.Range(0, 181));
            var rotationData = new TweenParms();
            rotationData.Prop("rotation", rotation);
            rotationData.Ease(EaseType.EaseInOutElastic);
            HOTween.To(transform, 0.1f, rotationData);
        }
    }

    private void Fade()
    {
        var fadeOptions = new TweenParms();
        fadeOptions.Prop("alpha", 0);
        fadeOptions.OnComplete(FadeComplete);
        // The tween finds the alpha field by its name string, so renaming the field breaks the
        // fade.
        HOTween.To(this, fadeTime, fadeOptions);
    }

    private void Update()
    {
        // Before Init runs, the stored color is the default, so the RGB written here is black.
        GetComponent<SpriteRenderer>().material.SetColor("_Color", new Color(_currentColor.r, _currentColor.g, _currentColor.b, alpha));
    }

    public void Dispose()
    {
        transform.localScale = _defaultScale;
        alpha = _defaultAlpha;
        // Stops both the transform tweens from Show and the alpha tween on this component.
        HOTween.Kill(transform);
        HOTween.Kill(this);
    }

    private void FadeComplete()
    {
        // Raised only after the alpha tween finishes, passing this transform to listeners.
        if (DestroyEvent != null)
            DestroyEvent(transform);
    }

    public delegate void DestructionDelegate(Transform sender);
}
