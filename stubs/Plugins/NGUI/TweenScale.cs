// Stand-in for NGUI's TweenScale: tweens the transform's localScale.
using UnityEngine;

public class TweenScale : UITweener<Vector3>
{
    /// <summary>
    /// NGUI's updateTable option, which repositions a parent UITable, is absent here.
    /// </summary>
    public override Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override Vector3 Lerp(float factor) { return from + (to - from) * factor; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale) { return Begin<TweenScale>(go, duration, scale); }
}
