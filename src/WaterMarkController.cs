/*
 * Caches watermark textures by series ID and displays one on this object's UITexture.
 * LoadImageComplete stores a loaded texture and shows it. ShowWaterMark sizes the widget to the
 * texture and enables it, and RemoveWaterMark clears and hides it. While enabled, the component
 * listens to CaptureScreen events to make the watermark transparent and then opaque again around
 * captures. The static instance is whichever component last ran Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaterMarkController : MonoBehaviour
{
    private static WaterMarkController controller;
    /// <summary>
    /// 用于WaterMark 的serieID 查询便利
    /// </summary>
    public Dictionary<string, Texture2D> WaterMarkList = new Dictionary<string, Texture2D>();
    UITexture waterMartContainer;

    public List<Texture2D> imageList;

    public static WaterMarkController GetInstance
    {
        get
        { return controller; }
    }

    void Awake()
    {
        // Awake caches the UITexture used by every show, hide and capture handler, then starts
        // with the watermark hidden.
        controller = this;
        waterMartContainer = this.GetComponent<UITexture>();
        // imageList is created here only in the macOS editor, and only there does AddNewWaterMark
        // append to it.
        if (Application.platform == RuntimePlatform.OSXEditor) {
            imageList = new List<Texture2D>();
        }
        
        RemoveWaterMark();
    }



	/// <summary>
	/// 偷懒方案，直接通过接口开关
	/// </summary>
	void OnEnable(){
		CaptureScreen.CaptureHide += HandleCaptureHide;
		CaptureScreen.CaptureShow += HandleCaptureShow;
	}
	
	void OnDisable(){
		// Unsubscribing on disable stops the static events from calling back into a disabled or
		// destroyed component.
		CaptureScreen.CaptureHide -= HandleCaptureHide;
		CaptureScreen.CaptureShow -= HandleCaptureShow;
	}
	
	void HandleCaptureHide ()
	{
		// Only alpha changes, so the texture and enabled state are the same after the capture as
		// before.
		waterMartContainer.alpha = 0;
	}
	
	void HandleCaptureShow ()
	{
		waterMartContainer.alpha = 1;
	}



	//增加新的水印
    public void AddNewWaterMark(string _serieID, Texture2D _waterMarkTex)
    {
        if (string.IsNullOrEmpty(_serieID) || _waterMarkTex == null)
        {
            Debug.Log("Can not add new water mark!" +
                         "\n_serieID = " + _serieID +
                         "\n_waterMarkTex = " + (_waterMarkTex != null ? _waterMarkTex.name : "null") +
                         "\nWaterMarkList.ContainsKey = " + (_serieID != null && WaterMarkList.ContainsKey(_serieID)));
            return;
        }
        // Dictionary.Add throws on an existing key, so an older texture for the same ID is removed
        // first and then replaced.
        if (WaterMarkList.ContainsKey(_serieID))
        {
            WaterMarkList.Remove(_serieID);
        }
        WaterMarkList.Add(_serieID, _waterMarkTex);

		if (Application.platform == RuntimePlatform.OSXEditor) {
			imageList.Add(_waterMarkTex);
		}

        Debug.Log("Add to WaterMarkList complete!");
    }

    public void ShowWaterMark(string _serieID)
    {
        if (WaterMarkList.ContainsKey(_serieID))
        {
            Texture2D tempTex;
            if (WaterMarkList.TryGetValue(_serieID, out tempTex))
            {
                waterMartContainer.mainTexture = tempTex;
                // The widget's width and height are set to the texture's pixel dimensions.
                waterMartContainer.width = tempTex.width;
                waterMartContainer.height = tempTex.height;
                waterMartContainer.enabled = true;
				Debug.Log("Get water mark texture from WaterMarkList!");
            }
        }
        else {
            // An unknown ID leaves whatever watermark is already shown.
            Debug.Log("These is not such water mark\n_serieID = " + _serieID);
        }
    }

    public void RemoveWaterMark(){
    	waterMartContainer.mainTexture = null;
    	if(waterMartContainer != null){
    		waterMartContainer.enabled = false;
    	}
    }

	/// <summary>
	/// Async load callback. It stores the texture and shows it.
	/// </summary>
	public void LoadImageComplete (AsyncGetImage.Struct_WaterMark _data)
	{
		AddNewWaterMark(_data.serieID,_data.waterMarkImage);
		// Storing must come before showing, because ShowWaterMark reads only from WaterMarkList.
		ShowWaterMark(_data.serieID);
	}
}
