// Stand-in for NGUI's UIRoot: the top of a UI tree. It scales its transform so that activeHeight
// virtual pixels fill an orthographic camera of size 1 (localScale = 2 / activeHeight).
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    static List<UIRoot> mList = new List<UIRoot>();

    /// <summary>The enabled roots, in the order they were enabled.</summary>
    public static List<UIRoot> list
    {
        get { mList.RemoveAll(r => r == null); return mList; }
    }

    /// <summary>Flexible: the screen height clamped to minimumHeight..maximumHeight; otherwise manualHeight.</summary>
    public Scaling scalingStyle = Scaling.Flexible;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    public int activeHeight
    {
        get
        {
            if (scalingStyle == Scaling.Flexible)
                return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
            return Mathf.Max(2, manualHeight);
        }
    }

    protected virtual void OnEnable()
    {
        if (!mList.Contains(this)) mList.Add(this);
        UpdateScale();
    }

    protected virtual void OnDisable() { mList.Remove(this); }

    protected virtual void Start() { UpdateScale(); }

    protected virtual void Update() { UpdateScale(); }

    public void UpdateScale()
    {
        int h = activeHeight;
        if (h <= 0) return;
        float s = 2f / h;
        Vector3 ls = transform.localScale;
        if (Mathf.Abs(ls.x - s) > 1e-7f || Mathf.Abs(ls.y - s) > 1e-7f || Mathf.Abs(ls.z - s) > 1e-7f)
            transform.localScale = new Vector3(s, s, s);
    }
}
