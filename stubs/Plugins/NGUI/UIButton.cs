// Stand-in for NGUI's UIButton: a button's colours (tinted on its widget while pressed) and its
// normal sprite.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public Color pressed = new Color(0.72f, 0.72f, 0.72f, 1f);

    [SerializeField] protected string mNormalSprite;
    [SerializeField] protected Color mDefaultColor = Color.white;
    [SerializeField] protected bool mColorSet;

    GameObject Target { get { return gameObject; } }
    UIWidget TargetWidget { get { return Target.GetComponent<UIWidget>(); } }

    /// <summary>The widget's colour when the button is idle (read from the widget until set).</summary>
    public Color defaultColor
    {
        get
        {
            if (!mColorSet)
            {
                UIWidget w = TargetWidget;
                if (w != null) mDefaultColor = w.color;
                mColorSet = true;
            }
            return mDefaultColor;
        }
        set
        {
            mDefaultColor = value;
            mColorSet = true;
            UIWidget w = TargetWidget;
            if (w != null && isEnabled) w.color = value;
        }
    }

    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null)
            {
                UISprite s = Target.GetComponent<UISprite>();
                if (s != null) mNormalSprite = s.spriteName;
            }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            UISprite s = Target.GetComponent<UISprite>();
            if (s != null) s.spriteName = value;
        }
    }

    /// <summary>Whether the button takes input: its collider is enabled.</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
    }

    void OnPress(bool isPressed)
    {
        if (!enabled || !isEnabled) return;
        Color idle = defaultColor;
        UIWidget w = TargetWidget;
        if (w == null) return;
        Color c = isPressed ? pressed : idle;
        c.a = w.color.a;
        w.color = c;
    }
}
