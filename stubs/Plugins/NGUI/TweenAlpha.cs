// Stand-in for NGUI's TweenAlpha: tweens the alpha of the UIWidget or UIPanel on its object, or of
// every widget under it when the object has neither.
using UnityEngine;

public class TweenAlpha : UITweener<float>
{
    public override float value
    {
        get
        {
            UIRect r = GetComponent<UIRect>();
            if (r != null) return r.alpha;
            UIWidget w = GetComponentInChildren<UIWidget>();
            return w != null ? w.alpha : 1f;
        }
        set
        {
            UIRect r = GetComponent<UIRect>();
            if (r != null) { r.alpha = value; return; }
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.alpha = value;
        }
    }

    protected override float Lerp(float factor) { return from + (to - from) * factor; }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha) { return Begin<TweenAlpha>(go, duration, alpha); }
}
