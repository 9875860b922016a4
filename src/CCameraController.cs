/*
 * Handles screen capture and photo loading. Capture requests go to the CaptureScreen on the same
 * object, and the controller listens to its static CaptureComplete event while enabled. When a
 * capture finishes, the finished image is written as a JPG to a path that depends on the platform.
 * Photos picked from an album are loaded by a coroutine, shown on two UITextures and passed to
 * OnSetBottomImageComplete subscribers. InitCameraController must run before any capture so that
 * CaptureScreen has allocated its target texture.
 */
using UnityEngine;
using System.Collections;
using System;//引用系统的错误处理
using System.Collections.Generic;

[RequireComponent(typeof(CaptureScreen)) ]
public class CCameraController : MonoBehaviour {
	private static CCameraController _instance = null;//单例
	public static CCameraController GetInstance
	{
		get
		{
			return _instance;
		}
	}
	public UITexture PhotoEditBottom;//底图
	public UITexture PhotoEditBottomFront;//只在上面部分遮挡
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable means only an enabled controller writes
	/// files when a capture finishes.
	/// </summary>
	void OnEnable()
	{
		CaptureScreen.CaptureComplete += this.GetCompleteEvent;
	}
	void OnDisable()
	{
		CaptureScreen.CaptureComplete -= this.GetCompleteEvent;
	}

	void Awake()
	{
		_instance = this;
	}
	void Start () 
	{
	
	}
	public void InitCameraController()//初始化CaptureScreen组件
	{
		CaptureScreen.Instance.InitCaptureScreen();
	}


	//设置底图的回调函数,供UpDownMannger里的调用
	public delegate void CompleteDelegate(Texture2D tex);
	public event CompleteDelegate OnSetBottomImageComplete;
	//选择图片
	public void SelectFromAlbum(string path)
	{
		isReadingPhoto = true;//变为选择图片阶段
		StartCoroutine(ReadChoosedPhoto(path));
	}

	//cai集图片
	IEnumerator ReadChoosedPhoto(string _path)//path是从相册选择的图片
	{
		Debug.Log("ReadChoosedPhoto path = " + _path);
		WWW www = new WWW(_path);//从path读取图片
		yield return www;
		Debug.Log("yield return www");
		if (!string.IsNullOrEmpty(www.error))//www.load异常
		{
			Debug.Log(www.error);//输出错误
			isReadingPhoto = false;//返回编辑阶段
		}
		else//www.load正常，开始处理
		{
			Debug.Log("try");
			tex = www.texture;//赋值给tex
			// Unused assets are unloaded and a collection is forced right after the downloaded
			// texture is taken, to free memory before it is shown.
			Resources.UnloadUnusedAssets();
			System.GC.Collect();//释放内存
			SetCaptureBg(tex);//设置截图背景
			if (OnSetBottomImageComplete != null)
			{
				OnSetBottomImageComplete(tex);//弹出以触发对应功能
			}
			
			isReadingPhoto = false;//返回编辑阶段
		}
		// Dispose runs on both the error path and the success path.
		www.Dispose();
		Debug.Log("load over ");
	}
	
	//截图操作完成后，设置背景
	private void SetCaptureBg(Texture tex)
	{
		Debug.Log("SetCaptureBg");
		PhotoEditBottom.mainTexture = tex;			//背景贴图											
		PhotoEditBottomFront.mainTexture = tex;//特殊对象上的背景图片
	}

	//截图操作
	private Texture2D tex;//暂时载入显示选中图片
	private bool isReadingPhoto = false;//是否选择照片状态
	public static bool hasCaptured;//开始截图和截图完毕置为开
	public void CaptureBG()
	{
		hasCaptured = true;//截图标记
		// The index is passed back to GetCompleteEvent, which ignores it, so index 0 here and
		// index 1 in Confirm lead to the same save.
		gameObject.GetComponent<CaptureScreen>().ClickToCapture(0);
	}
	public void CaptureBG(bool isShowSplash)
	{
		hasCaptured = true;//截图标记
		gameObject.GetComponent<CaptureScreen>().ClickToCapture(0,isShowSplash);
	}
	
	private bool isShowNotice = true;
	public void Confirm()//开始截图
	{
		gameObject.GetComponent<CaptureScreen>().ClickToCapture(1);
	}
	//截图完成回调
	public delegate void VoidDelegate();
	public event VoidDelegate OnSaveImageComplete;
	private void GetCompleteEvent(int _index)//截图完成后响应函数
	{
		// The leading slash lets the name be appended directly to persistentDataPath or dataPath.
		string screenshotFilename = "/screenshot.jpg";
		byte[] bytes = CaptureScreen.Instance.PhotoCompound.EncodeToJPG();
		if(Application.platform==RuntimePlatform.IPhonePlayer)
		{
			FileUtils.WriteAllBytes(Application.persistentDataPath + screenshotFilename, bytes);//写入截图文件
		}
		else if(Application.platform==RuntimePlatform.Android)
		{
			// On Android the file goes under a directory from ToolScript. Its path is then passed
			// on joined by a colon to the character list, or with only a trailing colon when that
			// list is empty.
			string path =ToolScript.getInstance.saveImagePath("CharacterCamera")+"/"+androidToos.getInstance.getPictureName()+".jpg";
			FileUtils.WriteAllBytes(path, bytes);
			if(!string.IsNullOrEmpty(PlantformInteractions.GetInstance.GetAllCharacterList()))
			{
				androidToos.getInstance.ToUploadEventActivity(path+":"+PlantformInteractions.GetInstance.GetAllCharacterList());
			}
			else
			{
				androidToos.getInstance.ToUploadEventActivity(path+":");
			}
		}
		else
		{
			FileUtils.WriteAllBytes(Application.dataPath + screenshotFilename, bytes);//写入截图文件
		}
		bytes = null;
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		//截图完成后弹出开启保存按钮
		if(OnSaveImageComplete!=null)
		{
			OnSaveImageComplete();
		}	
	}
	void ShowNewBG()
	{
	}
	void ReleaseNewBG()
	{
	}
	//打开、关闭主相机下的子相机	
	public void SwitchCharacterCameras(bool isOpen)
	{
		// GetComponentsInChildren also returns the main camera itself, which the loop skips so
		// only child cameras are toggled.
		Camera[] cams = UnityEngine.Camera.main.GetComponentsInChildren<Camera>();
		foreach (Camera cam in cams) {
			if(cam != UnityEngine.Camera.main)
			{
			cam.enabled = isOpen;
			}
		}
	}
}
