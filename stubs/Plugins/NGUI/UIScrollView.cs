// Stand-in for NGUI's UIScrollView: a panel whose content scrolls; ResetPosition brings the panel
// back to where it started (its first position and clip offset).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    bool mStarted;
    Vector3 mStartPos;
    Vector2 mStartClip;

    protected virtual void Awake() { Record(); }

    void Record()
    {
        if (mStarted) return;
        mStarted = true;
        mStartPos = transform.localPosition;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) mStartClip = p.clipOffset;
    }

    public void ResetPosition()
    {
        Record();
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
        transform.localPosition = mStartPos;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.clipOffset = mStartClip;
    }
}
