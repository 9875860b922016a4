using UnityEngine;
/// <summary>
/// android上面直接跳走的页面 都放在这个类里 需要传参数可以修改 利于管理
/// </summary>
public class openUtilSp : MonoBehaviour {
    /// <summary>
    /// Set before loading this scene to pick the page; reset after use so a later load defaults to
    /// 0.
    /// </summary>
    public static int index = 0; //此参数用于传值


    // Use this for initialization
    void Start () {
        if (Application.platform == RuntimePlatform.Android)
        {
            androidToos.getInstance.whenChangeScene(false);
            ToolScript.getInstance.openActivityPage(index);
            androidToos.getInstance.setSceneIndex(Application.loadedLevel);
            Debug.Log("currentScene:" + Application.loadedLevel);
            index = 0;   // 值置为零 防止其他地方调用为之前赋值的参数
        }
	}

    /// <summary>
    /// 打开相机
    /// </summary>
    /// <param name="str">String.</param>
	public void openCamera(string str){
		if(str.Equals("1")){
			androidToos.getInstance.whenChangeScene(true);
			Application.LoadLevel(1);
		}
	}
	/// <summary>
	/// 打开AR识别相机
	/// </summary>
	/// <param name="str">String.</param>
	public void openARCamera(string str){
		// The level is loaded before the native AR view is shown.
		if(str.Equals("1")){
			Application.LoadLevel(2);
			androidToos.getInstance.showNativeArView();
		}
		
	}
}
