/*
 * Forwards calls from C# to methods on the current Android activity. On first use, getInstance
 * creates the instance and caches the UnityPlayer class and its currentActivity in static fields.
 * Every other method calls the activity method of the same name through jo, passing its arguments
 * and returning a string where one is requested.
 */
using UnityEngine;

public class ToolScript : MonoBehaviour {

	/// <summary>
	/// 此类是安卓端调用一些方法用的。
	/// </summary>

	private static AndroidJavaClass jc = null;
	private static AndroidJavaObject jo = null;
	static ToolScript instance = null;

	/// <summary>
	/// The first access must happen on Android, because the JNI lookup runs here and every later
	/// call depends on jo.
	/// </summary>
	public static ToolScript getInstance{ 
		get{
			if(instance==null){
				jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
				jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				instance = new ToolScript();
			}
			return instance;
		}
	}


	public void openAlbum(){
		jo.Call("openAlbum");
	}
	/// <summary>
	/// 打开相应的页面 0.活动 1.设置 2.帮助
	/// </summary>
	public void openActivityPage(int index){
		jo.Call("openActivityPage",index);
	}
	/// <summary>
	/// 接收画面
	/// </summary>
	public string screenConfig(){
		return jo.Call<string>("screenConfig");
	}

	public void showNativeView(){
		jo.Call("showNativeView");
	}

	public void showCharaControlPop(object[] args){
		jo.Call("showCharaControlPop",args);
	}
	public void showCharaEditPop(string json){
		jo.Call("showCharaEditPop",json);
	}
	/// <summary>
	/// 得到应用本地目录　返回文件目录的完整路径
	/// </summary>
	/// <returns>The image path.</returns>
	public string saveImagePath(string fileName){
		return jo.Call<string>("saveImagePath", fileName);
	}
	public void ToUploadEventActivity(string str){
		jo.Call ("ToUploadEventActivity", str);
	}

}
