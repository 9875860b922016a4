using UnityEngine;

/// <summary>
/// Holds the shared UI colours, which are set in the Inspector.
/// </summary>
public class ColorCtr : MonoBehaviour
{
    private static ColorCtr _colorctr = null;
    /// <summary>
    /// 外部获取
    /// </summary>
    public static ColorCtr GetInstance
    {
        get
        {
            return _colorctr;
        }
    }

    /// <summary>
    /// 高亮字体颜色
    /// </summary>
    public Color _hightLightTextColor;
    /// <summary>
    /// 非高亮字体颜色
    /// </summary>
    public Color _unhightLightTextColor;
    /// <summary>
    /// 高亮按钮颜色
    /// </summary>
    public Color _hightLightBtnColor;
    /// <summary>
    /// 非高亮按钮颜色
    /// </summary>
    public Color _unhightLightBtnColor;
    /// <summary>
    /// 非选中状态的滤镜字体底坐颜色
    /// </summary>
    public Color _unseletFilterTextBgColor;
    /// <summary>
    /// 白色
    /// </summary>
    public Color _whitColor;


	void Awake ()
	{
        // The last instance to wake becomes the shared one, and GetInstance returns null before
        // any Awake has run.
        _colorctr = this;
	}
	
	
	void Update ()
	{
	
	}
}
