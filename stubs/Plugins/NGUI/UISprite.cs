// Stand-in for NGUI's UISprite: a widget naming a sprite of an atlas. There is no atlas art: a
// sprite's size is the one registered in UISprite.spriteSizes, else the widget's own size.
using System.Collections.Generic;
using UnityEngine;

public class UISprite : UIBasicSprite
{
    /// <summary>Host-side registry of atlas sprite sizes in pixels, by sprite name.</summary>
    public static Dictionary<string, Vector2> spriteSizes = new Dictionary<string, Vector2>();

    [SerializeField] protected string mSpriteName = "";

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public UISpriteData GetAtlasSprite()
    {
        UISpriteData d = new UISpriteData();
        Vector2 size;
        if (mSpriteName != null && spriteSizes.TryGetValue(mSpriteName, out size))
        {
            d.width = Mathf.RoundToInt(size.x);
            d.height = Mathf.RoundToInt(size.y);
        }
        else
        {
            d.width = mWidth;
            d.height = mHeight;
        }
        return d;
    }
}
