/*
 * Turns host messages, which arrive as strings that are either "|"-separated or JSON, into actions
 * on the singleton controllers for the camera, characters, erasing, pasters, filters and lighting.
 * It also reports state back through iOSBinding and androidToos. Awake publishes the static
 * instance and adds the helper components. Start subscribes to camera events and sets up the scene
 * according to the platform. Tool switching goes through StateCtr: OnClickTabBtn leaves the
 * current state and then enters the requested one, and many entry points ignore calls made outside
 * their state. Character and paster requests are checked against the controlled character's limits
 * first. Pending reset orders are kept in resetOrders and pasterTypeToDelete until
 * SureToResetLimitFunction applies them.
 */
using System;
using System.Collections.Generic  ;
using System.Text;
using UnityEngine;
using LitJson;

public class PlantformInteractions : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so anything that reads GetInstance before this component has woken sees null.
	/// </summary>
	private static PlantformInteractions _instance;
	public static PlantformInteractions GetInstance {
		get { return _instance; }
	}
	private  void OnEnable()
	{
	}
 
	private void OnDisable()
	{
	}
	/// <summary>
	/// Starts false and is never assigned elsewhere here, so the iPhone test-picture branch in
	/// Start runs only if this initializer is changed.
	/// </summary>
	private bool isTestState=false;
	public CharacterData testCharacterData;
	
	public void SetMZ()
	{
		CaptureScreen.isMZ = true;
	}
	
	/// <summary>
	/// Hides the current character's bounds and its control buttons through
	/// ShowHideCharacterBoundObject.
	/// </summary>
	private void HandleCaptureHide()
	{
		ShowHideCharacterBoundObject(false);
    }
    private void HandleCaptureShow()
    {
        ShowHideCharacterBoundObject(true);
	}
	
	
	void Awake ()
	{
		// Assigned before the AddComponent calls, so GetInstance already returns this object when
		// the added components run their Awake.
		_instance = this;
		// androidToos is added here at runtime, and its getInstance is what every Android call in
		// this class goes through.
		this.gameObject.AddComponent<EveSp>();
		this.gameObject.AddComponent<androidToos>();
		Debug.Log("android.path:" + Application.persistentDataPath);
	}
	#region Test function
	
	public void OnClickTest(GameObject btn)
	{
		// The capture test button goes straight to the confirm flow. Any other button switches to
		// the character tab and starts a test bundle download.
		if(btn.name.Equals("testBtnCapture"))
		{
		    OnClickConfirmToCaptureImage();
			return;
		}
		
		
		Debug.Log(btn.name);
		
		OnClickTabBtn("3D角色");
		
		// On platforms other than the OSX editor and iPhone, url is still string.Empty when it
		// reaches TestDownLoad.
		string url = string.Empty;
		
		if(Application.platform == RuntimePlatform.OSXEditor)
		{
			url = "file://" + Application.dataPath + "/StreamingAssets/asset_u3d.assetbundle";
		}
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			url = "http://www.asset-server.example/test/CapturePose/asset_ios.assetbundle";
		}
		
		CharacterAssetLoader2.GetInstance.TestDownLoad(url);
	}
	#endregion

	private void Start ()
	{
        // Loaded bottom images are fed to the erase tool and the skybox, and finished saves are
        // reported to iOS. The subscriptions need CCameraController's instance to exist by the
        // time Start runs.
        CCameraController.GetInstance.OnSetBottomImageComplete += HandleOnSetBottomImageComplete;
		CCameraController.GetInstance.OnSaveImageComplete += OnSaveImageComplete;
		
		if(Application.platform == RuntimePlatform.OSXEditor)
		{
			// Parsed by InitUnityScene as x=0, y=0.1, width=1, height=0.5625.
			InitUnityScene("0|0.1|1|0.5625");
			
			string url = "file://" + Application.dataPath + "/1.png";

            // Uses the same album route that host-chosen pictures take.
            SelectAPicture(url);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(isTestState)
			{
				InitUnityScene("0|0.1|1|0.5625");
				
				Texture2D pic = Resources.Load("testPic") as Texture2D;
				GameObject.Find("PhotoContainer").GetComponent<UITexture>().mainTexture = pic;
				
				 // The test picture is loaded from Resources instead of through the camera
				 // controller, so the completion handler is called directly.
				 HandleOnSetBottomImageComplete(pic);
			}
			// Outside the test state, this iPhone branch does not call InitUnityScene itself.
			iOSBinding.HomeRemoveNativeSurface();
			iOSBinding.EditAddNativeSurface();
			iOSBinding.InitEditScene();
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			//x|y|w|h
			InitUnityScene(androidToos.getInstance.initScreenConfig());
			// On Android, the character tab is opened immediately after layout.
			OnClickTabBtn("3D角色");
		}
	}

	/// <summary>
	/// Keyboard shortcuts that stand in for host tab messages. Y and U take effect only in the
	/// erase state, because EraseOpacity checks for it.
	/// </summary>
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Q))
		{
			OnClickTabBtn("3D角色");
		}
		if(Input.GetKeyDown(KeyCode.W))
		{
			OnClickTabBtn("擦除");
		}
		if(Input.GetKeyDown(KeyCode.E))
		{
			OnClickTabBtn("贴纸");
		}
		if(Input.GetKeyDown(KeyCode.R))
		{
			OnClickTabBtn("滤镜");
		}
		if(Input.GetKeyDown(KeyCode.T))
		{
			OnClickTabBtn("none");
		}
		if(Input.GetKeyDown(KeyCode.Y))
		{
			EraseOpacity("true");
		}
		if(Input.GetKeyDown(KeyCode.U))
		{
			EraseOpacity("false");
		}

	}

	#region 相机显示框位置和背景图初始化
	public void SetRect(Rect rect)
	{
		RectCtr.Instance.SceneRect = rect;
	}
	
	/// <summary>
	/// Expects "x|y|w|h". A wrong field count or any unparsable number logs and returns before
	/// anything is changed. The rect then configures RectCtr, StateCtr, the erase tool, the camera
	/// controller, the touch handlers and the full-screen scalers, in that order.
	/// </summary>
	public void InitUnityScene(string value)
	{
		Debug.Log("InitUnityScene");
		string[] values = value.Split(new char[]{'|'});
		
		if(values.Length != 4)
		{
			Debug.LogError("value = " + value);
			return;
		}
		
		float x, y, width, height;
		
		try
		{
			x = float.Parse( values[0]);
			y = float.Parse( values[1]);
			width = float.Parse( values[2]);
			height = float.Parse( values[3]);
		}
		catch
		{
			Debug.Log("float parse error value = " + value);
			return;
		}

		Rect rect = new Rect(x,y,width,height);
		
		// Runs before the later steps, which read RectCtr.Instance.GetCaptureRect().
		SetRect(rect);

        // Every scene initialisation puts the state machine back to photo selection.
        StateCtr.GetInstance.SetState(StateCtr.State.SelectPhoto, StateCtr.SubState.SelectPhoto);

        EditPhotoController.GetInstance.EraseToolInitRect(rect, RectCtr.Instance.GetCaptureRect());
		
		CCameraController.GetInstance.InitCameraController();

		EvenTouch_new .cameraViewRect = RectCtr.Instance.GetCaptureRect();
		TapEvent.cameraViewRect = RectCtr.Instance.GetCaptureRect();
		TouchCtrlUI.cameraViewRect = RectCtr.Instance.GetCaptureRect();

		ScaleToFullScreen.InitValue_Scene(rect.x, rect.y, rect.width,rect.height);
		// The NGUI width is derived from the first UIRoot's active height times the screen aspect
		// ratio, so at least one UIRoot must exist. For example, an active height of 1280 on a
		// 1080x1920 screen gives 1280*1080/1920 = 720.
		ScaleToFullScreen.InitValue_NGUI((UIRoot.list[0].activeHeight*(float)Screen.width)/Screen.height, 
			UIRoot.list[0].activeHeight);

		// Each ScaleToFullScreen in the scene re-applies its sizing, so this must follow both
		// InitValue calls.
		ScaleToFullScreen[] scalers = 
			FindObjectsOfType(typeof(ScaleToFullScreen)) as ScaleToFullScreen[];
		foreach(ScaleToFullScreen scale in scalers)
		{
			scale.MakeFull();
		}




		#region layout
		
		UIWidget container = GameObject.Find("Bigger").GetComponent<UIWidget>();
		
		UIWidget TextureSurface = GameObject.Find("TextureSurface").GetComponent<UIWidget>();

		// The top-left corner of TextureSurface in local space. For example, a 720x1280 widget at
		// (0,0) gives (-360, 640).
		Vector3 topLeft = new Vector3(TextureSurface.transform.localPosition.x - TextureSurface.width * 0.5f,
                                TextureSurface.transform.localPosition.y + TextureSurface.height * 0.5f,
                                TextureSurface.transform.localPosition.z);
		
		Transform LeftContainer = GameObject.Find("ContainerLeft").transform;
		Transform RightContainer = GameObject.Find("ContainerRight").transform;
		
		// The left container is centred so that the Bigger widget's top-left meets the surface's
		// top-left. The right container is centred so its right edge meets the surface's right
		// edge. With a 400x300 container, topLeft (-360,640) and a surface width of 720, left =
		// (-160,490) and right = (160,490).
		LeftContainer.localPosition = topLeft + new Vector3(container.width * 0.5f,  -container.height * 0.5f, 0);
		RightContainer.localPosition = topLeft + new Vector3(-container.width * 0.5f + TextureSurface.width, -container.height * 0.5f, 0);
		
		// The Bigger widget starts out at the left container's position.
		container.transform.localPosition = LeftContainer.localPosition;
		
		Debug.Log(LeftContainer.localPosition);
		Debug.Log("widget set over");
		
		#endregion
		
	}
	#endregion

	public void TriggerCapturePannel()
	{
		CapturePoseTool.GetInstance.TriggerCapturePannel();
	}
	#region 点击 相册按钮  回复相机

	public void SelectAPicture(string path)
	{
		CCameraController.GetInstance.SelectFromAlbum(path);
	}
	#endregion
	/// <summary>
	/// The same texture becomes both the erase tool's edit texture and the skybox source.
	/// </summary>
	private void HandleOnSetBottomImageComplete(Texture2D tex)
	{
		EditPhotoController.GetInstance.EraseToolInitEditTex(tex);

		LightAndShadowController.GetInstance.ChangeSkyBox(tex);
	}



	/// <summary>
	/// First runs the exit step for the current state, then enters the tab named by btnName.
	/// Leaving Paster calls ClosePaster, which checks for the paster state, so it has to run before
	/// the state changes. A name with no matching case still runs the exit step but sets no new
	/// state.
	/// </summary>
	public void OnClickTabBtn(string btnName)
	{
		
		//当前状态的退出
		if(StateCtr.GetInstance._state == StateCtr.State.none)
		{ }
		else if(StateCtr.GetInstance._state == StateCtr.State.Character)
		{
			CCharacterController.GetInstance.InputCtrlSwitch(false);
			ShowHideCharacterBoundObject(false);
		}
		else if(StateCtr.GetInstance._state == StateCtr.State.Erase)
		{
			EditPhotoController.GetInstance.PauseEraseFunction();
		}
		else if(StateCtr.GetInstance._state == StateCtr.State.Paster)
		{
			ClosePaster("confirm");
		}
		else if(StateCtr.GetInstance._state == StateCtr.State.Filter)
		{}
		
		//进入目标状态
		switch(btnName)
		{
			case "3D角色":
				StateCtr.GetInstance.SetState(StateCtr.State.Character,StateCtr.SubState.ModelChoose);
				CCharacterController.GetInstance.InputCtrlSwitch(true);
				ShowHideCharacterBoundObject(true);
			break;
			case "擦除":
				// Only limitType "yes" blocks the tab. The nested call to the character tab runs
				// the exit step for the unchanged old state again before entering Character.
				if(CCharacter.CurrentControlled && CCharacter.
                    CurrentControlled.characterData.eraseLimit.limitType.Equals("yes"))
				{
					OnFunctionLimitCallback(CCharacter.CurrentControlled.characterData.eraseLimit);
					OnClickTabBtn("3D角色");
					return;
				}
				StateCtr.GetInstance.SetState(StateCtr.State.Erase,StateCtr.SubState.Eraser);
				EditPhotoController.GetInstance.OpenEraseFunction();
			break;
			case "贴纸":
				if(CCharacter.CurrentControlled && CCharacter.CurrentControlled.characterData.pasterTypeLimit.limitType.Equals("yes"))
				{
					OnFunctionLimitCallback(CCharacter.CurrentControlled.characterData.pasterTypeLimit);
					OnClickTabBtn("3D角色");
					return;
				}
				StateCtr.GetInstance.SetState(StateCtr.State.Paster,StateCtr.SubState.Paster);
				PasterObjectController.GetInstance.PasterControllSwitch(true);
			break;
			case "滤镜":

				if(CCharacter.CurrentControlled && CCharacter.CurrentControlled.characterData.filterLimit.limitType.Equals("yes"))
				{
					OnFunctionLimitCallback(CCharacter.CurrentControlled.characterData.filterLimit);
					OnClickTabBtn("3D角色");
					return;
				}
				StateCtr.GetInstance.SetState(StateCtr.State.Filter,StateCtr.SubState.Filter);
			break;
			case "none":
				StateCtr.GetInstance.SetState(StateCtr.State.none,StateCtr.SubState.none);
			break;
		}
	}

	
	/// <summary>
	/// Each check on functionName is a separate if. On Android the limit messages become toasts,
	/// and on other platforms they are only logged. A "needReset" limit must be a PartFunctionLimit
	/// whose three entries are, in order, the paster, filter and erase answers.
	/// </summary>
	public void OnFunctionLimitCallback(FunctionLimit _limitInfo)
	{
		if(_limitInfo.functionName.Equals("maxNumLimit"))
		{
			Debug.Log("maxNumLimit ~" + _limitInfo.limitType);
			//云端 通知
			if(Application.platform == RuntimePlatform.Android){
				androidToos.getInstance.TosMsg("已添加当前模型的最大数量");
			}
		}

		if(_limitInfo.functionName.Equals("pasterTypeLimit"))
		{
			Debug.Log("pasterTypeLimit ~" + _limitInfo.limitType);
			//云端 通知
			if(Application.platform == RuntimePlatform.Android){
				androidToos.getInstance.TosMsg("当前模型禁止使用大头贴功能");
			}
		}
		if(_limitInfo.functionName.Equals("filterLimit"))
		{
			Debug.Log("filterLimit ~" + _limitInfo.limitType);
			//云端 通知
			if(Application.platform == RuntimePlatform.Android){
				androidToos.getInstance.TosMsg("当前模型禁止使用滤镜功能");
			}
		}
		if(_limitInfo.functionName.Equals("otherSeriesLimit"))
		{
			Debug.Log("otherSeriesLimit ~" + _limitInfo.limitType);
			//云端 通知
			if(Application.platform == RuntimePlatform.Android){
				androidToos.getInstance.TosMsg("当前模型不能和其他系列的模型同时添加");
			}
		}
		if(_limitInfo.functionName.Equals("eraseLimit"))
		{
			Debug.Log("eraseLimit ~" + _limitInfo.limitType);
			//云端 通知
			if(Application.platform == RuntimePlatform.Android){
				androidToos.getInstance.TosMsg("当前模型禁止使用擦除功能");
			}

		}
		if(_limitInfo.functionName.Equals("needReset"))
		{
			// The cast throws if a plain FunctionLimit arrives with the name "needReset".
			PartFunctionLimit lim = (PartFunctionLimit)_limitInfo;
			if(lim.containsArr == null || lim.containsArr.Length != 3)
			{
				Debug.LogError("错误消息PartFunctionLimit.containsArr");
				return;
			}
			Debug.Log("是否需要重置大头贴： " + lim.containsArr[0] + "\n是否需要重置滤镜： " + lim.containsArr[1] + "\n是否需要重置擦除：" + lim.containsArr[2]);

			// Overwrites the fixed three-slot buffer, so only the latest reset request is kept.
			lim.containsArr.CopyTo(resetOrders, 0);

			//云端 通知
			if(Application.platform == RuntimePlatform.OSXEditor){

			SureToResetLimitFunction();
            }else
			if(Application.platform == RuntimePlatform.Android){
				androidToos.getInstance.resetSceneFunction();
			}
		}
	}

	/// <summary>
	/// Runs each reset whose slot says "yes". It must follow a needReset callback, because the
	/// slots start as null.
	/// </summary>
	public void SureToResetLimitFunction()
	{
		if(resetOrders.Length != 3){
			return;
		}
		if(resetOrders[0].Equals("yes"))
		{
			LimitResetPaster();
		}
		if(resetOrders[1].Equals("yes"))
		{
			LimitResetFilter();
		}
		if(resetOrders[2].Equals("yes"))
		{
			LimitResetErase();
		}
	}

	/// <summary>
	/// Slot order is paster, filter, erase, matching the alert built in OnClickACharacter.
	/// </summary>
	string[] resetOrders = new string[3];

	public void LimitResetFilter()
	{
		FilterInfor.GetInstance.ChangeFilter("None");
	}
	/// <summary>
	/// Filled by OnClickACharacter and read by LimitResetPaster. Nothing here clears it after the
	/// deletion.
	/// </summary>
	List<string> pasterTypeToDelete = new List<string>();
	public void LimitResetPaster()
	{
		foreach(string type in pasterTypeToDelete)
		{
			PasterObjectController.GetInstance.DeletePasters(type);
		}
	}
	/// <summary>
	/// Restores the original texture and turns erase opacity mode off.
	/// </summary>
	public void LimitResetErase()
	{
		EraserTool.GetInstance.ResetTextureToOriginal();
		EditPhotoController.GetInstance.EraseToolOpacity(false);
	}

	public void DeleteAllCharacters()
	{
		Debug.Log("DeleteAllCharacters");
		CCharacter.DeleteAllCharacter();
	}

	/// <summary>
	/// Works only in the Character state. With no controlled character, the new character's own
	/// limits are compared against the edits already in the scene, and a needReset alert is raised
	/// instead of adding the character. With a controlled character, that character's series and
	/// count limits decide. Only a request that passes reaches RequestANewCharacter.
	/// </summary>
	public void OnClickACharacter(string _jsonData)
	{
        if (!StateCtr.GetInstance.isCurrentState(StateCtr.State.Character)) {
            Debug.LogError("not in state");
            return;
        }
		Debug.Log("_jsonData = " + _jsonData);

        
        #region Limit
        if(CCharacter.CurrentControlled == null)
		{
			
			string resetErase = "no";
			string resetFilter = "no";
			string resetPaster = "no";
			
			CharacterData needAddData = new CharacterData(_jsonData);
			
			// Any limitType other than "no" counts here, including "part", but only if the photo
			// has actually been edited.
			if( !needAddData.eraseLimit.limitType.Equals("no") && 
				EditPhotoController.GetInstance.hasEditPhoto)
			{
				resetErase = "yes";
			}
			
			if( !needAddData.filterLimit.limitType.Equals("no") && 
				FilterInfor.GetInstance._currentFilter.Equals("None") == false)
			{
				resetFilter = "yes";
			}
			
			// A paster type is scheduled for deletion when it is present in the scene but not
			// listed in containsArr. For example, with containsArr ["text"] and both image and
			// text pasters present, the list becomes ["image"]. A null containsArr schedules
			// nothing.
			if(!needAddData.pasterTypeLimit.limitType.Equals("no"))
			{
				bool hasImage = PasterObjectController.GetInstance.HasTheType("image");
				bool hasImage_text = PasterObjectController.GetInstance.HasTheType("image_text");
				bool hasText = PasterObjectController.GetInstance.HasTheType("text");
				
				bool isAllowImage = false;
				bool isAllowImage_text = false;
				bool isAllowText = false;
				
				// Cleared here, so a later LimitResetPaster deletes only the types found by this
				// call.
				pasterTypeToDelete.Clear();
				
				if(needAddData.pasterTypeLimit.containsArr != null)
				{
					foreach(string str in needAddData.pasterTypeLimit.containsArr)
					{
						if(str.Equals("image")){isAllowImage = true;}
						if(str.Equals("image_text")){isAllowImage_text = true;}
						if(str.Equals("text")){isAllowText = true;}
					}
					
					if(isAllowImage == false && hasImage)
					{
						Debug.Log("需要删除场景中的 image");
						pasterTypeToDelete.Add("image");
					}
					if(isAllowImage_text == false && hasImage_text)
					{
						Debug.Log("需要删除场景中的 image_text");
						pasterTypeToDelete.Add("image_text");
					}
					if(isAllowText == false && hasText)
					{
						Debug.Log("需要删除场景中的 text");
						pasterTypeToDelete.Add("text");
					}
				}
				
				
				Debug.Log("hasImage = " + hasImage + 
					"\nhasImage_text = " + hasImage_text + 
					"\nhasText = " + hasText);
				
				if(pasterTypeToDelete.Count > 0)
				{
					resetPaster = "yes";
				}
			}
			
			if(resetErase.Equals("yes") || 
				resetFilter.Equals("yes") ||
				resetPaster.Equals("yes"))
			{
				
				// Entry order is paster, filter, erase. Returning here means this call adds no
				// character.
				PartFunctionLimit alert = new PartFunctionLimit("yes",new string[]{resetPaster,resetFilter,resetErase});
				alert.functionName = "needReset";
				OnFunctionLimitCallback(alert);
				return;
			}
		}
		#endregion

		#region Limit
		if(CCharacter.CurrentControlled != null)
		{
			// The series ID is read from the raw request JSON, not from a CharacterData.
			JsonData _data = JsonMapper.ToObject(_jsonData);
			string serieID = _data["mSerieID"].ToString();
			
			//只能添加同系列模型
			PartFunctionLimit otherSeries = CCharacter.CurrentControlled.characterData.otherSeriesLimit;
			
			// With "yes", only the controlled character's series is accepted. For example, with
			// controlled series "A", a request for "B" is refused.
			if(otherSeries.limitType.Equals("yes") && 
				CCharacter.CurrentControlled.characterData.mSerieID.Equals(serieID) == false)
			{
				Debug.Log("只能添加同系列模型");
				
				OnFunctionLimitCallback(otherSeries);
				
				return;
			}
			
			//只能添加几个系列的模型
			if(otherSeries.limitType.Equals("part") && otherSeries.containsArr != null)
			{
				bool agree = false;
				foreach(string str in otherSeries.containsArr)
				{
					if(str.Equals(serieID)){agree = true;}
				}
				
				if(!agree && !CCharacter.CurrentControlled.characterData.mSerieID.Equals(serieID))
				{
					Debug.Log("不在兼容系列之内");
					
					GetInstance.OnFunctionLimitCallback(otherSeries);
					
					return;
				}
			}
			
			//只能添加x个模型
			
			int addMaxNumLimit = 5;
			// If maxNumLimit does not parse, the limit stays at 5 and the error is logged.
			try{addMaxNumLimit= int.Parse(CCharacter.CurrentControlled.characterData.maxNumLimit);}
			catch{Debug.LogError("int.Parse error: " + CCharacter.CurrentControlled.characterData.maxNumLimit);}
			
			// Equivalent to Count >= limit. With a limit of 3 and three characters present, a
			// fourth is refused. The limit comes from the controlled character, not from the one
			// being added.
			if(CCharacter.AllCharacterList.Count >  addMaxNumLimit - 1)
			{
				Debug.Log("不能多于" + addMaxNumLimit + "个模型");
				
				// The raw maxNumLimit string becomes the limitType, and the name "maxNumLimit"
				// selects the matching toast.
				PartFunctionLimit limitNum = new PartFunctionLimit(CCharacter.CurrentControlled.characterData.maxNumLimit, null);
				limitNum.functionName = "maxNumLimit";
				
				OnFunctionLimitCallback(limitNum);
				
				return;
			}
		}
		#endregion


		//云端 				进度条
		if(Application.platform == RuntimePlatform.Android)
		{

			Debug.Log("lsl_OnClickACharacter");
			// This loading dialog is closed by LoadNewCharacterFromLocal, HandleOnErrorOccor or
			// the can-not-add methods.
			androidToos.getInstance.loaddingDialog(true);
			
		}

		CCharacterController.GetInstance.RequestANewCharacter(_jsonData);
    }

	/// <summary>
	/// x and y are in the 0..1 range and are passed on only when the controlled character has the
	/// look-camera function.
	/// </summary>
	public void SetLookScreenPos(float x,float y)
	{
		if(CCharacter.CurrentControlled != null && 
			CCharacter.CurrentControlled.hasLookCameraFunction)
        {
            Rect rect = RectCtr.Instance.GetCaptureRect();
            float xpos_scene = rect.x + (rect.xMax - rect.xMin) * x;
            float ypos_scene = rect.y + (rect.yMax - rect.yMin) * y;
			
			CCharacter.CurrentControlled.GetLookPlaneCorner(x,y) ;
        }
	}
	
	/// <param name="_value">_value = x|y</param>
	public void SetLookScreenPosStr(string _value)
	{
		float x = 0f;
		float y = 0f;
		try{
			string[] values = _value.Split(new char[]{'|'});
			if(values.Length != 2)
			{
				Debug.LogError("_value error: " + _value);
				return;
			}
			
			x = float.Parse(values[0]);
			y = float.Parse(values[1]);
			
			//转换成(0-1)
			x = (x+1f) * 0.5f;
			y = (y+1f) * 0.5f;
			
			SetLookScreenPos(x,y);
			
			
		}catch{
			Debug.LogError("_value error: " + _value);
			return;
		}
		
		
	}
	#region 擦除
	public void EraseUndo()
	{
		if(!StateCtr.GetInstance.isCurrentState(StateCtr.State.Erase)){
			Debug.LogError("not in state");
			return;
		}
		EditPhotoController.GetInstance.EraseToolUndo();
	}

	/// <summary>
	/// Expects "mode|size" as integers. The enum casts accept any integer, so values outside the
	/// enums are passed on unchecked.
	/// </summary>
	public void EraseSet(string value)
	{
		if(!StateCtr.GetInstance.isCurrentState(StateCtr.State.Erase)){
			Debug.LogError("not in state");
			return;
		}
		string[] values = value.Split(new char[]{'|'});
		
		if(values.Length != 2)
		{
			Debug.LogError("value = " + value);
			return;
		}
		
		try{
			EraserTool.OpeartionMode op = (EraserTool.OpeartionMode)(int.Parse(values[0]));
			
			EraserTool.BrushSize size =  (EraserTool.BrushSize)(int.Parse(values[1]));
			
			EditPhotoController.GetInstance.EraseToolSetBrushSizeAndOptionMode(op,size);
			Debug.Log("EraseSet over");
		}catch{
			Debug.Log("float parse error value = " + value);
			return;
		}
		
		
	}
	
	public void EraseOpacity(string isTrans)
	{
		if(!StateCtr.GetInstance.isCurrentState(StateCtr.State.Erase)){
			Debug.LogError("not in state");
			return;
		}
		// Any string other than "true" turns opacity off.
		bool result = false;
		if(isTrans.Equals("true"))
		{
			result = true;
		}
		else if(isTrans.Equals("false"))
		{
			result = false;
		}
		
		EditPhotoController.GetInstance.EraseToolOpacity(result);
		
	}
	
	
	
	public void ShowEraseRect(string isShow)
	{
		if(!StateCtr.GetInstance.isCurrentState(StateCtr.State.Erase))
		{
			Debug.LogError("not in state");
			return;
		}
		// A failed parse leaves value false, so the rect is hidden instead of the call being
		// aborted.
		bool value = false;
		try
		{
			value = bool.Parse(isShow);
		}
		catch
		{
			Debug.LogError("bool.Parse failed , isShow = " + isShow);
		}
		
		
		EditPhotoController.GetInstance.ShowEraseRect(value);
		
	}
	#endregion
	/// <summary>
	/// Works only in the Paster state. "yes" refuses every paster. "part" requires the paster's
	/// sticker_type to appear in containsArr. With no controlled character, or with "part" and a
	/// null list, nothing is checked.
	/// </summary>
	public void OnClickAPaster(string _jsonData)
	{
        if (!StateCtr.GetInstance.isCurrentState(StateCtr.State.Paster))
        {
            Debug.LogError("not in state");
            return;
        }
		Debug.Log("_jsonData = " + _jsonData);
		PasterData temp = new PasterData(_jsonData);
		
		if(CCharacter.CurrentControlled)
		{
			PartFunctionLimit limit = CCharacter.CurrentControlled.characterData.pasterTypeLimit;
			
			//不允许 allow=no
			if(limit.limitType.Equals("yes"))
			{
				OnFunctionLimitCallback(limit);
				return;
			}
			
			//有限度的允许 allow=part
			if(limit.limitType.Equals("part") && limit.containsArr != null)
			{
				bool hasTheType = false;
				foreach(string type in limit.containsArr)
				{
					if(type.Equals(temp.sticker_type)){hasTheType = true;}
				}
				
				if(!hasTheType)
				{
					OnFunctionLimitCallback(limit);
					return;
				}
			}
			
		}
		
		PasterObjectController.GetInstance.CreatePasterObject(_jsonData);
	}

	/// <summary>
	/// The value is passed to WhenPasterBtnOnClick before paster control is switched off.
	/// OnClickTabBtn passes "confirm" when the user leaves the tab.
	/// </summary>
	public void ClosePaster(string value)
	{
        if (!StateCtr.GetInstance.isCurrentState(StateCtr.State.Paster))
        {
            Debug.LogError("not in state");
            return;
        }
		PasterObjectController.GetInstance.WhenPasterBtnOnClick(value);
		PasterObjectController.GetInstance.PasterControllSwitch(false);
	}

	#region 滤镜
	public void OnFilterSliderChange(string value)
	{
        if (!StateCtr.GetInstance.isCurrentState(StateCtr.State.Filter))
        {
            Debug.LogError("not in state");
            return;
        }
		FilterInfor.GetInstance.OnFilterStrengthSliderValueChanged(float.Parse(value));
	}

	public void DeleteFilterComponent()
	{
		FilterInfor.GetInstance.DeleteFilterComponent();
	}

    public void OnSelectFilter(string value)
    {
        if (!StateCtr.GetInstance.isCurrentState(StateCtr.State.Filter))
        {
            Debug.LogError("not in state");
            return;
        }
        FilterInfor.GetInstance.ChangeFilter(value);
    }

	public void OnClickLomo(string isOpen)
	{
        if (!StateCtr.GetInstance.isCurrentState(StateCtr.State.Filter))
        {
            Debug.LogError("not in state");
            return;
        }
		// Only "true", "True", "false" and "False" are recognised. Anything else is logged and
		// changes nothing.
		if(isOpen.Equals("true") || isOpen.Equals ("True"))
		{
			FilterInfor.GetInstance.LomoSwitch(true);
		}
		else if(isOpen.Equals ("false") || isOpen.Equals ("False"))
		{
			FilterInfor.GetInstance.LomoSwitch(false);
		}
		else
		{
			Debug.LogError("OnClickLomo: " + isOpen);
		}
	}
	#endregion


	/// <summary>
	/// Switching to "none" first runs the exit step for the current tool, which confirms pasters,
	/// pauses erasing or hides the character bounds, before the camera confirm.
	/// </summary>
	public void OnClickConfirmToCaptureImage()
	{
		OnClickTabBtn("none");
		CCameraController.GetInstance.Confirm();
	}

	public void OnSaveImageComplete()
	{
		iOSBinding.EditPhotoSaveCompleted();
	}

	
	
	
	public void ChangeSkyBox(string _index)
	{
	}
	
	/// <summary>
	/// Every key is optional, and a missing key keeps the LightLimitValues default. Any parse error
	/// skips everything in the try that follows it. On iPhone the stored intensity string is
	/// re-applied afterwards.
	/// </summary>
	public void SetLightData(string _value)
	{
		try
		{
			
			LightLimitValues data = new LightLimitValues();
			JsonData json = JsonMapper.ToObject(_value);
			if(json.Keys.Contains("environmentMin"))
				data.environmentMin = float.Parse(json["environmentMin"].ToString());
			
			if(json.Keys.Contains("environmentMax"))
				data.environmentMax = float.Parse(json["environmentMax"].ToString());
			
			
			if(json.Keys.Contains("mainLightMin"))
				data.mainLightMin = float.Parse(json["mainLightMin"].ToString());
			
			if(json.Keys.Contains("mainLightMax"))
				data.mainLightMax = float.Parse(json["mainLightMax"].ToString());
			
			if(json.Keys.Contains("hdrAdd"))
				data.hdrAdd = float.Parse(json["hdrAdd"].ToString());
			
			if(json.Keys.Contains("addThread"))
				data.addThread = float.Parse(json["addThread"].ToString());
			
			if(json.Keys.Contains("reflectionMax"))
				data.reflectionMax = float.Parse(json["reflectionMax"].ToString());
			
			LightAndShadowController.GetInstance.SetLightData(data);
			
			Debug.Log("_data.environmentMin=" + data.environmentMin);
			Debug.Log("_data.environmentMax=" + data.environmentMax);
			Debug.Log("_data.mainLightMin=" + data.mainLightMin);
			Debug.Log("_data.mainLightMax=" + data.mainLightMax);
			Debug.Log("_data.hdrAdd=" + data.hdrAdd);
			Debug.Log("_data.addThread=" + data.addThread);
			Debug.Log("_data.reflectionMax=" + data.reflectionMax);
			
			Debug.Log("set!");
			
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				OnSliderChangeLightIntensity(strLightIntensityValue);
			}
		}
		catch
		{
			Debug.LogError("SetLightData: _value = " + _value);
		}
	}
	
	
	#region 光线控制
	/// <summary>
	/// Stored before parsing, so even an unparsable value is what GetSliderValue_LightIntensity
	/// returns.
	/// </summary>
	public string strLightIntensityValue = "0.5";
	
	public void OnSliderChangeLightIntensity(string _value)
	{
		strLightIntensityValue = _value;
		
		try{
			
			float value = float.Parse(_value);
			
			LightAndShadowController.GetInstance.OnSliderChangeLightIntensity(value);
			
		}catch{
			Debug.LogError("OnSliderLightIntensity value : _value = " + _value);
		}
	}
	
	public string GetSliderValue_LightIntensity()
	{
		return strLightIntensityValue;
	} 
	
	public void ChangeLightIntensity(string _value)
	{
		// The defaults survive a failed parse, and a value parsed before the failure is kept. The
		// controller is always called.
		float environment = 0.7f;
		float mainLight = 0.1f;
		try{
			JsonData json = JsonMapper.ToObject(_value);
			environment = float.Parse(json["environment"].ToString());
			mainLight = float.Parse(json["mainLight"].ToString());
			
		}catch{
			Debug.LogError("error value : _value = " + _value);
		}
		
		LightAndShadowController.GetInstance.ChangeLightIntensity(environment,mainLight);
	}
	#endregion
	
	/// <summary>
	/// Stored before parsing and returned as-is by GetSliderValue_LightDirection.
	/// </summary>
	private string str_SliderValue_LightDirection = "0.0|-0.2";
	/// <summary>
	/// Converts a picker point "x|y" into (angle in degrees from +x, distance from the origin). A
	/// wrong field count returns early. A parse error logs and continues with whatever was parsed,
	/// with the rest left at 0.
	/// </summary>
	public void ShadowPickerValueChanged(string _value)
	{
		
		str_SliderValue_LightDirection = _value;
		float x = 0f;
		float y = 0f;
		try
		{
			string[] values = _value.Split(new char[]{'|'});
			if(values.Length != 2)
			{
				Debug.LogError("_value error: " + _value);
				return;
			}
			
			x = float.Parse(values[0]);
			y = float.Parse(values[1]);
			
		}catch{
			Debug.LogError("_value error: " + _value);
		}
		
		
		Vector2 fingerPos = new Vector2(x,y);
		
		float angle = 0f;
		// Vector3.Angle only covers 0..180, so points with y <= 0 are mirrored. (0,1) gives 90,
		// (0,-1) gives 270, (-1,0) gives 180, and (1,0) gives 360.
		if (y > 0)
		{
			angle = Vector3.Angle(Vector3.right, new Vector3(fingerPos.x,fingerPos.y,0)-Vector3.zero);
		}
		else
		{
			angle = 360f - Vector3.Angle(Vector3.right, new Vector3(fingerPos.x,fingerPos.y,0)-Vector3.zero);
		}
		
		
		Vector2 realPos = new Vector2(angle,Vector3.Magnitude(
			new Vector3(fingerPos.x,fingerPos.y,0)-Vector3.zero));
		
		LightAndShadowController.GetInstance.ShadowPickerValueChanged(realPos);
	}
	
	public void ChangeShadowIntensity(string _shadowStrength)
	{
		// Falls back to 0.5 if the string does not parse.
		float shadowStrength = 0.5f;
		try{
			shadowStrength = float.Parse(_shadowStrength);
		}catch{
			Debug.LogError("value error, _shadowStrength = " + _shadowStrength);
		}
		
		LightAndShadowController.GetInstance.ChangeShadowIntensity(shadowStrength);
		
		
	}
	public void ChangeCharacterAnimation(string animName)
	{
		CCharacterController.GetInstance.ChangeCharacterAnimation(animName);
	}
	
	/// <summary>
	/// Builds a flat JSON object with string values, for example keys [a,b] and values [1,2] give
	/// {"a":"1","b":"2"}. The arrays must have the same length, and text is inserted without
	/// escaping. The trailing comma is removed before the closing brace.
	/// </summary>
	private string MakeJsonStr(string[] key,string[] value)
	{
		StringBuilder sb = new  StringBuilder();
		sb.Append("{");
		for(int i = 0; i < key.Length; i++)
		{
			sb.Append("\"" + key[i] + "\":\"" + value[i] + "\",");
		}
		sb.Remove(sb.Length - 1,1);
		sb.Append("}");
		
		return sb.ToString();
		
	}
	
	/// <summary>
	/// Any string other than "true" or "false" leaves the flag unchanged.
	/// </summary>
	public void SetUseRealDirectionShadow(string isUse)
	{
		if(isUse.Equals("true"))
		{
			CCharacter.isUseRealDirectionShadow = true;
		}
		else if(isUse.Equals("false"))
		{
			CCharacter.isUseRealDirectionShadow = false;
		}
	}
	
	public void SetEnvironmentExposure(string value)
	{
		float exporsureValue =  float.Parse(value);
		LightAndShadowController.GetInstance.setCubemapController.SetExporsure(exporsureValue);
	}

	/// <summary>
	/// With no current bound, neither the bounds nor the character buttons change.
	/// </summary>
	public void ShowHideCharacterBoundObject(bool isShow)
	{
		if(CharacterBounds.currentBound != null)
		{
			CharacterBounds.currentBound.ShowHideBounds(isShow);
            UICtrlCharacterManager.GetInstance.ActiveBtns(isShow);
		}
	}

	#region 处理C#传递给ios消息的方法

	

	//ios 初始化 需要模型的控制参数
	public void GetCurrentControlledCharacterChanged()//
	{
		NativeInitModelOptions();
	}
	
		
	/// <summary>
	/// On Android this closes the loading dialog opened in OnClickACharacter. It re-applies the
	/// light JSON and then the stored intensity, so the intensity is set under the new limits. On
	/// other platforms it only logs.
	/// </summary>
	public void LoadNewCharacterFromLocal(GameObject _newCharacter,CharacterData _data)
	{

		Debug.Log("LoadNewCharacterFromLocal");
		//云端 				关闭当前进度条
		if(Application.platform == RuntimePlatform.Android)
		{

			Debug.Log("lsl_LoadNewCharacterFromLocal");
			androidToos.getInstance.loaddingDialog(false);

			Debug.Log("androidToos.getInstance.getLightJson() = " + androidToos.getInstance.getLightJson());
			this.SetLightData(androidToos.getInstance.getLightJson());
			Debug.Log("androidToos.getInstance.getLightJson() 2= " + androidToos.getInstance.getLightJson());
			this.OnSliderChangeLightIntensity(strLightIntensityValue);

			androidToos.getInstance.isFristStart();
		}
		
	}
	
	
	public void FirstCharacterBorn()
	{
	}
	
	public void AllCharacterDeleted()
	{
		iOSBinding.RemoveAnimationControl();
		iOSBinding.RemoveLightControl();
	}
	
	public void TouchACharacter(CCharacter _rayCharacter)
	{
	}
	
	public void TouchACharacterWhenOutOfState(CCharacter touchedCharacter)
	{
		// Logs the touched character's name and asks androidToos to vibrate the view.
		Debug.Log("TouchACharacterWhenOutOfState " + touchedCharacter.name);
		//云端 震动
		androidToos.getInstance.shakeView();
	}
	public void HandleOnErrorOccor(string _error)
	{
		//云端 				关闭当前进度条
		if(Application.platform == RuntimePlatform.Android)
		{
			androidToos.getInstance.loaddingDialog(false);
		}
	}
	
	public string GetCurrentCharacterJson()
	{
		if(CCharacter.CurrentControlled != null)
		{
			// Returns an empty string when no character is controlled.
			return CCharacter.CurrentControlled.characterData.CreateJson();
		}
		return string.Empty;
	}

	public void GetCurrentCharactersSerieID()
	{
		iOSBinding.GetAddedCharacterSerieID(CCharacterController.GetInstance.GetSerieID());
	}

	/// <summary>
	/// Joins the IDs with "|", so [a,b,c] gives "a|b|c" and an empty list gives "". The result is
	/// sent to iOS and also returned.
	/// </summary>
	public string GetAllCharacterList()
	{
		List<string> list = CCharacterController.GetInstance.GetAllCharactersID();
		StringBuilder sb = new StringBuilder();
		foreach(string s in list)
		{
			sb.Append(s);
			sb.Append("|");
		}
		if(sb.Length > 0)
		{
			sb.Remove(sb.Length - 1, 1);
		}
			
		Debug.Log(sb.ToString());
		iOSBinding.GetAddedCharacterList(sb.ToString());
		
		return sb.ToString();
	}
	
	public string[] GetAllFilterNames()
	{
		return FilterInfor.GetInstance.GetFilters;
	}

	#endregion

	/// <summary>
	/// 处理Ngui角色控制按钮的点击
	/// </summary>
	/// <param name="btn"></param>
	public void WhenCharacterCtrlBtnOnClicked(GameObject btn)
	{
		// The light and edit buttons call both the iOS binding and the Android popup, whichever
		// platform is running.
		switch(btn.name)
		{
			case "btnClose":
			Debug.Log(btn.name);
			CCharacterController.GetInstance.DeleteCurrentCharacter();
			break;
			
			case "btnLight":
			Debug.Log(btn.name);
			//云端 弹出光源调节
			CallLightControl();
            androidToos.getInstance.showCharaControlPop(GetSliderValue_LightIntensity(), GetSliderValue_ShadowIntensity());
			break;

			case "btnEdit":
			Debug.Log(btn.name);
			//云端 弹出动作调节
			CallAnimationControl();
            androidToos.getInstance.showCharaEditPop(GetCurrentCharacterJson(), IsCharacterHasLookCameraFunction());
			break;

			case "btnShadow":
			Debug.Log(btn.name);
            break;
        }
    }
	
	
	#region 光线控制和阴影控制

    
    public string GetSliderValue_ShadowIntensity()
    {
        // Returns "0" when there is no lighting controller.
        string result = "0";
        if (LightAndShadowController.GetInstance != null)
        {
            result = LightAndShadowController.GetInstance.GetCurrentShadowIntensity().ToString();
        }
        return result;
    }

    public string GetSliderValue_LightDirection()
    {
		return str_SliderValue_LightDirection;

    }

	public string GetCharacterLookCameraState()
	{
		if(CCharacter.CurrentControlled != null && CCharacter.CurrentControlled.hasLookCameraFunction)
		{

			Vector2 barPos = CCharacter.CurrentControlled.ControlBarPos;

			// Maps ControlBarPos from 0..1 back to -1..1. For example, (0.25,0.75) produces
			// {"hasFunction":"true","xPos":"-0.5","yPos":"0.5"}.
			float x = barPos.x * 2 - 1;
			float y = barPos.y * 2 - 1;

			string result = MakeJsonStr(new string[]{"hasFunction","xPos","yPos" },
		                           new string[]{"true",x.ToString(),y.ToString()});

			Debug.Log("GetCharacterLookCameraState = " + result);
			return result;
		}
		// Without a controlled character that has the look function, the reply is always "false"
		// at (0,0).
		return MakeJsonStr(new string[]{"hasFunction","xPos","yPos" },
		                           new string[]{"false","0","0"});
	}

	/// <summary>
	/// 当前控制的模型是否开启摄像机跟随
	/// </summary>
	/// <returns>"true" or "false"</returns>
	public string IsCharacterHasLookCameraFunction()
	{
		// Returns "true" only when a controlled character exists and has the function.
		if(CCharacter.CurrentControlled != null)
		{
			if(CCharacter.CurrentControlled.hasLookCameraFunction)
				return "true";
			return "false";
		}
		return "false";
	}

	#endregion
	
	#region 模型加载提示信息
	/// <summary>
	/// On iOS the native side is told. On Android a tip is shown and the loading dialog opened in
	/// OnClickACharacter is closed.
	/// </summary>
	public void CanNotAddMoreCharacter()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			iOSBinding.CannotAddMoreCharacter();
        }else
        if(Application.platform == RuntimePlatform.Android){
			Debug.Log("lsl_CanNotAddMoreCharacter");
			androidToos.getInstance.addCharaMore();
			androidToos.getInstance.loaddingDialog(false);
        }
	}
	
	/// <summary>
	/// Same split as the method above: a native notice on iOS, and a tip plus closing the loading
	/// dialog on Android.
	/// </summary>
	public void CanNotAddDiffrentSerieCharacter()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			iOSBinding.CannotAddDifferentSerieCharacter();
        }else
        if(Application.platform == RuntimePlatform.Android){
			Debug.Log("lsl_CanNotAddDiffrentSerieCharacter");
			androidToos.getInstance.addDifferentSeriesTip();
			androidToos.getInstance.loaddingDialog(false);
        }
	}
	#endregion
	
	#region 新版IOS模式的调用特效

	public void CallHomeScene()
	{
		// Loads the first scene in the build list.
		Application.LoadLevel(0);
	}

	/// <summary>
	/// Sends the current light intensity, direction and shadow strength before opening the native
	/// control, so it shows the current values.
	/// </summary>
	public void CallLightControl() //调用光源和阴影方向控制
	{
		iOSBinding.GetLightStrength(GetSliderValue_LightIntensity());

		iOSBinding.GetLightDirection(GetSliderValue_LightDirection());

		iOSBinding.GetShadowStrength(GetSliderValue_ShadowIntensity());

		iOSBinding.CallLightControl();
	}
	
	/// <summary>
	/// Sends the lighting values together with the animation and head-direction data, without
	/// opening any native control.
	/// </summary>
	public void NativeInitModelOptions()
	{
		iOSBinding.GetLightStrength(GetSliderValue_LightIntensity());
        
        iOSBinding.GetLightDirection(GetSliderValue_LightDirection());
        
        iOSBinding.GetShadowStrength(GetSliderValue_ShadowIntensity());

        iOSBinding.GetAnimationInformation(GetCurrentCharacterJson());
        
        iOSBinding.GetHeadDirection(GetCharacterLookCameraState());
        
        iOSBinding.GetHeadDirectionState(IsCharacterHasLookCameraFunction());
        
	}

	/// <summary>
	/// 动作调节界面
	/// </summary>
	public void CallAnimationControl()
	{
		iOSBinding.GetAnimationInformation(GetCurrentCharacterJson());

		iOSBinding.GetHeadDirection(GetCharacterLookCameraState());

		iOSBinding.GetHeadDirectionState(IsCharacterHasLookCameraFunction());

		iOSBinding.CallAnimationControl();
	}

	#endregion


}
