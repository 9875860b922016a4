/*
 * Sizes and positions an NGUI widget to a viewport rect held in static fields shared by every
 * instance. InitValue_NGUI stores the UI size in pixels and InitValue_Scene the viewport as 0..1
 * fractions; both must run before MakeFull, which places the widget's top-left corner and sets its
 * size.
 */
using UnityEngine;

/// <summary>
/// 按照屏幕大小伸缩自己的大小
/// </summary>
public class ScaleToFullScreen : MonoBehaviour {

	/// <summary>
	/// 父Camera
	/// </summary>
	public Camera fatherCam;

	static float width;
	static float height;
	static float ViewX;
	static float ViewY;
	static float ViewWidth;
	static float ViewHeight;

	/// <summary>
	/// Returns zeros until InitValue_Scene runs.
	/// </summary>
	public static Rect GetRect{
		get{ 
			return new Rect(ViewX,ViewY,ViewWidth,ViewHeight);
		}
	}

	public static void InitValue_NGUI(float _width,float _height){
		//只做NGUI使用，其他组件多是0~1大小的，单独适配即可
		Debug.Log ("_width = " + _width + " ,  _height = " + _height);
		width = _width;
		height = _height;
	}

	public static void InitValue_Scene(float _vx,float _vy,float _vw,float _vh){
		ViewX = _vx;
		ViewY = _vy;
		ViewWidth  = _vw;
		ViewHeight = _vh;
		Debug.Log (""+_vx+" , "+_vy+" , "+_vw+" , "+_vh);
	}

	/// <summary>
	/// Returns the existing component or adds one, so repeated calls do not add a second.
	/// </summary>
	public static ScaleToFullScreen GetScaleToFullScreen ( GameObject target)
	{
		ScaleToFullScreen scaleComp = target.GetComponent<ScaleToFullScreen> ();
		if (scaleComp == null) {
			scaleComp = target.AddComponent<ScaleToFullScreen> ();
		}
		return scaleComp;
	}

	private UIWidget.Pivot originPivot;

	void OnEnable ()
	{
	}

	public void MakeFull(){
		
		if (fatherCam == null) {
			Debug.LogError ("fatherCam is null!");
			return;
		}

		//这个控件原来的锚点
		UIWidget.Pivot originPivot = transform.GetComponent<UIWidget> ().pivot;
		//把这个控件设置为左侧向上对齐
		transform.GetComponent<UIWidget> ().pivot = UIWidget.Pivot.TopLeft;
		//计算空间左上角的世界坐标
		Vector3 leftUpCorner = fatherCam.ViewportToWorldPoint (new Vector3 (ViewX, 1 - ViewY, 0));

		// Keeps the widget's own z, taking only x and y from the viewport point.
		leftUpCorner = new Vector3(leftUpCorner.x,leftUpCorner.y,transform.position.z);
		//设置这个空间到那个位置
		transform.position = leftUpCorner;
		//设置这个空间到大小
		transform.GetComponent<UIWidget> ().width = Mathf.FloorToInt (ViewWidth * width)+1;
		transform.GetComponent<UIWidget> ().height  = Mathf.FloorToInt (ViewHeight * height) +1;
		//返回到原来对锚点
		transform.GetComponent<UIWidget> ().pivot = originPivot;
		Debug.Log ((gameObject.name) + " make full over");
		Debug.Log (gameObject.name + "  , " + Mathf.FloorToInt (ViewWidth * width) + " , " + Mathf.FloorToInt (ViewHeight * height));
	}
}
