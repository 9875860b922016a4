/*
 * Shows a live device camera feed on a quad under an orthographic parent camera, sized to that
 * camera's height. Start asks for camera permission, plays the first device, waits three frames,
 * then sizes and turns the quad from the texture's size and rotation. Switching cameras reuses the
 * texture on iPhone, while other platforms destroy and recreate it; both then resize the quad.
 * Callers can also ask for a single snapshot, which Update copies from the next updated frame.
 */
using UnityEngine;
using System.Collections;

public class WebCam : MonoBehaviour
{
	private static WebCam _instance;
	
	public static WebCam GetInstance
	{
		get {return _instance;}
	}
	
	//摄像头索引
	int frontIndex = 1;
	/// <summary>
	/// Defaults to 0, the same first device opened at startup; frontIndex picks the second device.
	/// </summary>
	int backIndex;
	
	//摄像头底层名字
    public string deviceName;
	//摄像头纹理
    public WebCamTexture tex;
	//摄像头初始旋转
	public Quaternion baseRotation;
	//摄像头的默认缩放
	Vector3 defaultLocalScale;
	//是不是背面摄像头
	bool IsBack = true;
	
	bool isWaitingForGetTexture = false;
	private System.Action<Texture2D> getTextureFinishedDelegate;
	
	void Awake()
	{
		_instance = this;
	}
	
	IEnumerator Start()
    {
        // The sizing reads tex.width and tex.height, so it waits for the init coroutine and three
        // more frame ends.
        yield return base.StartCoroutine("StartInit");
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		InitQuadScaleToFullScreen();
		// On iPhone the y scale is negated, flipping the image vertically.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			transform.localScale = new Vector3(defaultLocalScale.x,
				-defaultLocalScale.y,1.0f);
		else
        	transform.localScale = defaultLocalScale;
    }
	
	public void SwitchCamera()
	{
		if(!IsBack)
			OpenCamera_Back();
		else
			OpenCamera_Front();
		// IsBack starts true, so the first switch opens the front camera.
		IsBack = !IsBack;
	}
	
	IEnumerator StartInit()
	{
		// 申请摄像头权限
		yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
		
		// 判断申请摄像头权限是否成功
		if (Application.HasUserAuthorization(UserAuthorization.WebCam))
		{
			// 得到所有摄像头
			WebCamDevice[] devices = WebCamTexture.devices;
			
			// 判断摄像头数量
			if (devices.Length < 1 )
			{
				Debug.LogError("No available camera devices!");
			}
			else
			{
				// 将第一个摄像头设置为默认使用的摄像头
				deviceName = devices[0].name;
				
				//初始化摄像头纹理
				if(Application.platform == RuntimePlatform.IPhonePlayer)
            		tex = new WebCamTexture(deviceName,1536,2048,24);
				else
					tex = new WebCamTexture(deviceName,1280,960,24);
            	
				//赋值
            	GetComponent<Renderer>().material.mainTexture = tex;
				//开启
            	tex.Play();
			}
		}
		else
		{
			Debug.LogError("No available camera devices!");
		}
		
		//保存 相对父节点的初始旋转
		baseRotation = this.transform.rotation;
	}
	
	void InitQuadScaleToFullScreen()
	{
		if(tex == null)
			return;
		//拿父节点相机的组件
		Camera parentCamera = transform.parent.GetComponent<Camera>();
		if(parentCamera == null)
		{
			Debug.LogError("parent is not a camera");
			return;
		}
		//摄像头的分辨率
		float ww = tex.width;
		float hh = tex.height;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			this.transform.localRotation=Quaternion.Euler(new Vector3(0.0f, 0.0f, -90.0f));
			// Twice orthographicSize is the camera's visible height. With the quad turned -90
			// degrees, size 5 and a 2048 by 1536 texture give (10, 7.5, 1).
			float s = parentCamera.orthographicSize*2.0f;
			defaultLocalScale = new Vector3(s, s*hh/ww, 1.0f);
		}
		else
		{
			//旋转角度转为 90度 索引
			int index = tex.videoRotationAngle / 90;
			if(index == 0)
			{
				//正面
				float deltaScale = parentCamera.orthographicSize*2.0f / hh;
				// Size 5 with 1280 by 960 gives about (13.33, 10, 1), filling the height.
				defaultLocalScale = deltaScale * new Vector3(ww, hh, 1.0f);
			}
			else if(index == 1)
			{
				//侧面
				float deltaScale = parentCamera.orthographicSize*2.0f / ww;
	            // After a quarter turn the width runs vertically, so the scale comes from width.
	            // Index 1 and index 3 turn about opposite axes.
	            this.transform.rotation = baseRotation * Quaternion.AngleAxis(tex.videoRotationAngle, -Vector3.forward);
	            defaultLocalScale = deltaScale * new Vector3(ww, hh, 1.0f);
			}
			else if(index == 3)
			{
				float deltaScale = parentCamera.orthographicSize*2.0f / ww;
				this.transform.rotation=baseRotation*Quaternion.AngleAxis(tex.videoRotationAngle, Vector3.forward);
	            defaultLocalScale=deltaScale * new Vector3(ww, hh, 1.0f);
			}
			else
			{
				Debug.LogError("InitQuadScaleToFullScreen " + index);
			}
		}
	}
	
	//切换成背面摄像头
	public void OpenCamera_Back()
	{
        if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(tex != null)
			{
				tex.Stop();
				WebCamDevice[] devices = WebCamTexture.devices;
				deviceName = devices[backIndex].name;
				tex.deviceName = deviceName;
				tex.Play();
				InitQuadScaleToFullScreen();
				// A y flip matches startup; the iPhone front camera keeps y unflipped.
				transform.localScale = new Vector3(defaultLocalScale.x,
					-defaultLocalScale.y,1.0f);
			}
			return;
		}
		
        if (tex != null)
        {
            tex.Stop();
            Destroy(tex);
            // The old texture is stopped, destroyed and unloaded before a new one is made.
            Resources.UnloadUnusedAssets();
        }
        WebCamDevice[] devices1 = WebCamTexture.devices;
        deviceName = devices1[backIndex].name;
        tex = new WebCamTexture(deviceName,1280,960,24);
        GetComponent<Renderer>().material.mainTexture = tex;
        tex.Play();
		InitQuadScaleToFullScreen();

		// Elsewhere than Android the new scale is computed but not applied.
		if(Application.platform == RuntimePlatform.Android)
			transform.localScale = defaultLocalScale;
	}
	
	//切换成正面摄像头
	public void OpenCamera_Front()
	{
		// A device without a front camera keeps the one it has.
		if(WebCamTexture.devices.Length <= frontIndex)
			return;
        if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(tex != null)
			{
				tex.Stop();
				WebCamDevice[] devices = WebCamTexture.devices;
				deviceName = devices[frontIndex].name;
				tex.deviceName = deviceName;
				tex.Play();
				InitQuadScaleToFullScreen();
				transform.localScale = new Vector3(defaultLocalScale.x,
					defaultLocalScale.y,1.0f);
			}
			return;
		}
		
        if (tex != null)
        {
            tex.Stop();
            Destroy(tex);
            Resources.UnloadUnusedAssets();
        }
        WebCamDevice[] devices1 = WebCamTexture.devices;
        deviceName = devices1[frontIndex].name;
        tex = new WebCamTexture(deviceName,1280,960,24);
        GetComponent<Renderer>().material.mainTexture = tex;
        tex.Play();
		InitQuadScaleToFullScreen();
		// On Android the front image is mirrored by negating x.
		if(Application.platform == RuntimePlatform.Android)
			transform.localScale = new Vector3(
				-defaultLocalScale.x,
				defaultLocalScale.y,
				defaultLocalScale.z);
	}

    //关闭摄像头的功能
    public void CloseCamera()
    {
        // On iPhone, unused assets are not unloaded.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (tex != null)
	        {
	            tex.Stop();
	            Destroy(tex);
	        }
			return;
		}
        if (tex != null)
        {
            tex.Stop();
            Destroy(tex);
            Resources.UnloadUnusedAssets();
        }
    }
	
	public void WaitGetTexture(System.Action<Texture2D> _delegate)
	{
		// Only one request can be pending, so a second call before a frame arrives replaces the
		// callback.
		getTextureFinishedDelegate = _delegate;
		isWaitingForGetTexture = true;
	}
	
	void Update()
	{
		// Waits for a frame that changed during this update.
		if(isWaitingForGetTexture && tex != null && tex.isPlaying && tex.didUpdateThisFrame)
		{
			Resources.UnloadUnusedAssets();
			Color32[] colorBuffer = tex.GetPixels32();
            // A new texture goes to the callback, and this class keeps no reference to it.
            Texture2D frame = new Texture2D(tex.width,tex.height);
            frame.SetPixels32(colorBuffer);
            frame.Apply();
			
			getTextureFinishedDelegate.Invoke(frame);
			// Cleared after the callback, so each request gets exactly one frame.
			isWaitingForGetTexture = false;
		}
	}
	
	void OnDestroy()
	{
		CloseCamera();
		Debug.Log("close camera");
	}
}
