// Stand-in for NGUI's TweenPosition: tweens the transform's localPosition.
using UnityEngine;

public class TweenPosition : UITweener<Vector3>
{
    /// <summary>
    /// Always local here; NGUI also offers a worldSpace option.
    /// </summary>
    public override Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override Vector3 Lerp(float factor) { return from + (to - from) * factor; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { return Begin<TweenPosition>(go, duration, pos); }
}
