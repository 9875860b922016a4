/*
 * Captures a rectangle of the screen into the shared PhotoCompound texture. Progress is announced
 * through three static events: CaptureHide before pixels are read, CaptureComplete with the
 * caller's index once the texture is ready, and CaptureShow a frame later. InitCaptureScreen must
 * run first so PhotoCompound is allocated at the size of RectCtr's capture rect. ClickToCapture
 * uses isCaptureingImage to refuse overlapping captures. It chooses between reading pixels
 * directly and, on Android with isMZ set, saving a full screenshot file and cropping it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CaptureScreen : MonoBehaviour
{
	public delegate void IntFunction(int _index);
	public delegate void VoidFunction();
	public static event IntFunction CaptureComplete;
	public static event VoidFunction CaptureHide;
	public static event VoidFunction CaptureShow;
	
	private static CaptureScreen _instance;

	public bool isCaptureingImage = false;
	public Texture2D PhotoCompound;
	public List<Texture2D> texList = new List<Texture2D>();

	public static bool isMZ = false;
	private bool isShowSplash = true;
	private float timeLock = 10f;
	private string state = string.Empty;
	public static CaptureScreen Instance
	{
		get
		{
			return _instance; 
		}
	}
	
	void Awake()
	{
		_instance = this;
	}
	
	public void InitCaptureScreen()
	{
		StartCoroutine("StartInit");
	}
	
	IEnumerator StartInit()
	{
		yield return new WaitForEndOfFrame();
		Rect r = RectCtr.Instance.GetCaptureRect();
		Debug.Log("~~~~~~~~~~~~StartInit capture screen");
		Debug.Log("rect(" + r.width + "," + r.height + ")");
		// The floored rect, e.g. 640.5 x 640 gives 640 x 640.
		PhotoCompound = new Texture2D( Mathf.FloorToInt( r.width), Mathf.FloorToInt(r.height), TextureFormat.RGB24, false);
	}
	
	IEnumerator StartCapture(int _index)
	{
		if (CaptureHide != null)
		{
			CaptureHide();
		}

		//游戏屏幕截图，可隐藏部分要截掉的对象
		yield return new WaitForEndOfFrame();

		// ReadPixels copies from what has been rendered, so it runs after end of frame, once
		// hidden objects are gone from the image. It writes at 0,0 into PhotoCompound, which must
		// be at least the rect's size.
		Rect r = RectCtr.Instance.GetCaptureRect();
		PhotoCompound.ReadPixels( r, 0, 0 );
		yield return new WaitForEndOfFrame();
		
		
		PhotoCompound.Apply();

		isCaptureingImage = false;//截图成功，并将状态置回开
		if (CaptureComplete!=null)
		{
			CaptureComplete(_index);
		}
		// CaptureShow fires one frame after CaptureComplete, giving handlers a frame before hidden
		// objects come back.
		yield return new WaitForEndOfFrame();
		if (CaptureShow != null)
		{
			CaptureShow();
		}
	}
	IEnumerator StartCapture2(int _index)
	{
		// timeLock gives the file about ten seconds to appear: it drops by 0.1 on each 0.1 s poll,
		// so after about 100 polls the coroutine ends without raising any event.
		timeLock = 10f;
		string capturePath = Application.persistentDataPath + "/ssss.png";
		//游戏屏幕截图，可隐藏部分要截掉的对象
		if (System.IO.File.Exists(capturePath))
		{
			// The old file is removed first so that the wait loop below only ends once the new
			// screenshot has been written.
			System.IO.File.Delete(capturePath);
		}
		Application.CaptureScreenshot("ssss.png");
		while(! System.IO.File.Exists(capturePath))
		{
			yield return new WaitForSeconds(0.1f);
			timeLock -= 0.1f;
			if(timeLock < 0)
			{
				yield break;		
			}
		}
		Texture2D screenshot=new Texture2D(2,2);
		screenshot.LoadImage (FileUtils.ReadAllBytes(capturePath));
		screenshot.Apply();
		
		yield return new WaitForEndOfFrame();
		if(System.IO.File.Exists(capturePath))
		{
			System.IO.File.Delete(capturePath);
		}
		Rect r = RectCtr.Instance.GetCaptureRect();
		// Here PhotoCompound is replaced by a new texture of the floored rect size rather than
		// filled in place.
		PhotoCompound = ScaleTextureCutOut(screenshot,r.x,r.y,r.width,r.height);

		isCaptureingImage = false;//截图成功，并将状态置回开
		if (CaptureComplete!=null)
		{
			CaptureComplete(_index);
		}
		yield return new WaitForEndOfFrame();
		if (CaptureShow != null)
		{
			CaptureShow();
		}
	}

	//缩放图片，截取选定手机图片(已在选定屏幕尺寸下截取)
	Texture2D ScaleTextureCutOut(Texture2D originalTexture , float x , float y , float originalWidth , float originalHeight )
	{
		int xx = Mathf.FloorToInt(x);
		int yy = Mathf.FloorToInt(y);
		int width = Mathf.FloorToInt(originalWidth);
		int height = Mathf.FloorToInt(originalHeight);
		// GetPixels takes the block whose lower-left corner sits at the floored x, y. For example,
		// a rect at 10.7, 20.2 sized 300.9 x 300 copies 300 x 300 pixels starting at 10, 20.
		Color[] pix = originalTexture.GetPixels(xx, yy, width, height);
		Texture2D destTex = new Texture2D(width, height );
		destTex.SetPixels(pix);
		destTex.Apply();
		
		return destTex;
	}
	//采用外部文件定义的截取尺寸和位置截图
	public void ClickToCapture(int saveIndex)
	{
		isShowSplash = true;
		if(!isCaptureingImage)//没有截图
		{
			isCaptureingImage = true;//开始截图
			if(Application.platform!=RuntimePlatform.Android)
			{
				StartCoroutine("StartCapture",saveIndex);
			}
			else
			{
				if(isMZ)
				{
					StartCoroutine("StartCapture2",saveIndex);
				}
				else
				{
					StartCoroutine("StartCapture",saveIndex);
				}
			}
		}
		else
		{
			// A call made while a capture is running starts nothing; it clears the flag and logs
			// an error, so the next call can start a new capture.
			isCaptureingImage = false;
			Debug.LogError("capture failed");
		}
	}
	/// <summary>
	/// This overload always takes the ReadPixels path, whatever the platform or isMZ.
	/// </summary>
	public void ClickToCapture(int saveIndex, bool isShowSplashEffect)
	{
		isShowSplash = isShowSplashEffect;
		if(!isCaptureingImage)//没有截图
		{
			isCaptureingImage = true;//开始截图
			StartCoroutine("StartCapture",saveIndex);
		}
		else
		{
			isCaptureingImage = false;
			Debug.LogError("capture failed");
		}
	}
	public void ReleaseTex(ref Texture2D tex)
	{
		if(tex != null)
		{
			tex = null;		
		}
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	public static Rect CaculateCameraViewRect()
	{
		// Float division, e.g. 750 x 1334 gives 638.7.
		float _realWidth = 1136f * Screen.width / Screen.height;
		float _realHeight = 1136f;
		// The screen is treated as 1136 units tall. pcX is half of the width left over beside a
		// 640-unit square, and pcY sits 408 units up.
		float pcX = (1136f * Screen.width / Screen.height - 640) * 0.5f;
		float pcY = 408f;
		pcX = Mathf.FloorToInt((Screen.width ) * pcX/_realWidth) + 1;
		pcY = Mathf.FloorToInt((Screen.height ) * pcY / _realHeight) + 1;
		
		// For a 750 x 1334 screen the rect is at x 0, y 480 with sides of 750, from floor(751.55)
		// - 1.
		float pcWidth = Mathf.FloorToInt((Screen.width ) * 640f/_realWidth) - 1;
		return new Rect(pcX,pcY,pcWidth,pcWidth);//最终截图大小
	}

	public static Rect CaculateCameraViewRect_final()
	{
		float _realWidth = 1136f * Screen.width / Screen.height;
		float _realHeight = 1136f;
		float pcX = (1136f * Screen.width / Screen.height - 640) * 0.5f;
		float pcY = 408f;
		// Uses the same layout as above with tighter margins: offsets of 2 instead of 1 and a
		// ceiled width minus 5. On a 750 x 1334 screen that gives x 1, y 481 and sides of 752 - 5
		// = 747.
		pcX = Mathf.FloorToInt((Screen.width ) * pcX/_realWidth) + 2;
		pcY = Mathf.FloorToInt((Screen.height ) * pcY / _realHeight) + 2;
		
		float pcWidth = Mathf.CeilToInt((Screen.width ) * 640f/_realWidth) - 5;
		Rect returnRect = new Rect(pcX,pcY,pcWidth,pcWidth);//最终截图大小
		Debug.Log("~~~~~~~~~~~screenWidth/height = " + Screen.width + "/" + Screen.height);
		Debug.Log("~~~~~~~~~~~returnRect = " + returnRect.ToString ());
		return returnRect;
	}
}
