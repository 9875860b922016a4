// Stand-in for NGUI's UISpriteData: a sprite's name and pixel size in its atlas.
public class UISpriteData
{
    public int width = 0;
    public int height = 0;
}
