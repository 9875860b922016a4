// Stand-in for NGUI's UIWidget: a rectangle of width × height around a pivot in its transform's
// local plane, with depth, colour and alpha; gives its corners, centre and bounds.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { if (value < 0) value = 0; mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { if (value < 0) value = 0; mHeight = value; }
    }

    /// <summary>Changing the pivot keeps the rectangle where it is on screen: the transform moves (x, y).</summary>
    public Pivot pivot
    {
        get { return mPivot; }
        set
        {
            if (mPivot == value) return;
            Vector3 before = worldCorners[0];
            mPivot = value;
            Vector3 after = worldCorners[0];
            Vector3 pos = transform.position;
            pos.x += before.x - after.x;
            pos.y += before.y - after.y;
            transform.position = pos;
        }
    }

    /// <summary>0..1 from the left and from the bottom.</summary>
    public Vector2 pivotOffset
    {
        get
        {
            float x = 0.5f, y = 0.5f;
            switch (mPivot)
            {
                case Pivot.TopLeft: case Pivot.Left: case Pivot.BottomLeft: x = 0f; break;
                case Pivot.TopRight: case Pivot.Right: case Pivot.BottomRight: x = 1f; break;
            }
            switch (mPivot)
            {
                case Pivot.TopLeft: case Pivot.Top: case Pivot.TopRight: y = 1f; break;
                case Pivot.BottomLeft: case Pivot.Bottom: case Pivot.BottomRight: y = 0f; break;
            }
            return new Vector2(x, y);
        }
    }

    /// <summary>Bottom-left, top-left, top-right, bottom-right in local space.</summary>
    public Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
            float x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
        }
    }

    /// <summary>Bottom-left, top-left, top-right, bottom-right in world space.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            Transform t = transform;
            for (int i = 0; i < 4; i++) c[i] = t.TransformPoint(c[i]);
            return c;
        }
    }

    public Vector3 localCenter
    {
        get
        {
            Vector2 po = pivotOffset;
            return new Vector3((0.5f - po.x) * mWidth, (0.5f - po.y) * mHeight, 0f);
        }
    }

    public Vector3 worldCenter { get { return transform.TransformPoint(localCenter); } }

    /// <summary>Drawn: enabled, active and not fully transparent (own alpha times the panels' above it).</summary>
    public bool isVisible
    {
        get
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            float a = mColor.a;
            for (Transform t = transform; t != null; t = t.parent)
            {
                UIPanel p = t.GetComponent<UIPanel>();
                if (p != null) a *= p.alpha;
            }
            return a > 0.001f;
        }
    }

    public Bounds CalculateBounds() { return CalculateBounds(null); }

    /// <summary>Bounds of the corners in relativeTo's local space (the widget's own when null).</summary>
    public Bounds CalculateBounds(Transform relativeTo)
    {
        Vector3[] c;
        if (relativeTo == null) c = localCorners;
        else
        {
            c = worldCorners;
            for (int i = 0; i < 4; i++) c[i] = relativeTo.InverseTransformPoint(c[i]);
        }
        Bounds b = new Bounds(c[0], Vector3.zero);
        for (int i = 1; i < 4; i++) b.Encapsulate(c[i]);
        return b;
    }
}
