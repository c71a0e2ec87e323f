/*
 * On Start, and only if a HOTweenComponent is present, scales the object toward tweenScaleTo and
 * back with a bounce ease. When that tween finishes, it starts a new one, so the pulse repeats
 * without end.
 */
#region

using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

#endregion

public class ThrobTween : MonoBehaviour
{
    public Vector3 tweenScaleTo = new Vector3(1.2f, 1.2f, 1.2f);

    private void Start()
    {
        InitTween();
    }

    private void InitTween()
    {
        var tween = GetComponent<HOTweenComponent>();
        if (tween != null)
        {
            var scaling = new TweenParms();
            scaling.Prop("localScale", tweenScaleTo);
            scaling.Ease(EaseType.EaseInOutBounce);
            // Two yoyo loops take the scale out to the target and back again.
            scaling.Loops(2, LoopType.Yoyo);
            scaling.OnComplete(delegate
                {
                    // Each completion creates a new tween from the same parameters, including this
                    // callback, so the cycle continues.
                    HOTween.To(transform, 1f, scaling).Restart(false);
                });
            HOTween.To(transform, 1f, scaling);
        }
    }
}
