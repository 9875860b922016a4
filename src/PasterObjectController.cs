/*
 * Creates stickers from PasterData or JSON, keeps the live ones in LivePasterList, and serves as
 * the singleton that sticker buttons call back into. To create a sticker, it reads the image file
 * into a texture, instantiates a prefab from Resources, and parents it under the object named
 * PlaceHolder through PasterItemBtn.Init. Labelled stickers get a label through AddInputTextField.
 * The list shrinks through the close callback, DeletePasters and cancel, while confirm and cancel
 * act on stickers found by tag. PasterControllSwitch turns editing on or off for every sticker at
 * once.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class PasterObjectController : MonoBehaviour {

	/// <summary>
	/// Holds sticker root objects. Entries are removed as the stickers are closed, cancelled or
	/// deleted.
	/// </summary>
	public List<GameObject> LivePasterList = new List<GameObject>();

	/// <summary>
	/// Awake sets this field, so GetInstance is null before this component wakes. If several
	/// instances exist, it points to the last one to wake.
	/// </summary>
	private static PasterObjectController _instance;
	public static PasterObjectController GetInstance
	{
		get {
			return _instance;
		}
	}

	#region Create Paster
	public void CreatePasterObject(string _jsonData)
	{
		PasterData pd = new PasterData (_jsonData);

		CreatePasterObject (pd);
	}

	public void CreatePasterObject(PasterData _data)
	{
		// LoadImage resizes this 2×2 texture to the size of the decoded image.
		Texture2D tex = new Texture2D (2, 2);
		if (_data.sticker_type.Equals ("image_text") || _data.sticker_type.Equals ("image")) {
			//	创建贴图
			string path = _data.sticker_url;

			Debug.Log ("CreatePasterObject: " + path + " ; fontsize: " + _data.sticker_text_size);
			

    		byte[] bytes = FileUtils.ReadAllBytes(path);
			// When no bytes come back, nothing is created.
			if (bytes == null) {
				Debug.LogError ("bytes is null");
				return;
			}
			tex.LoadImage (bytes);
		}

		//	添加
		GameObject CanvasObj = GameObject.Find ("PlaceHolder");

		// Types other than image, image_text and text, including character, create nothing.
		switch (_data.sticker_type) {
		case "image":
			{
				GameObject Paster;
				Paster = Instantiate (Resources.Load ("Paster")) as GameObject;
				PasterItemBtn pib = Paster.GetComponentInChildren<PasterItemBtn>();
				pib.Init (tex, false, CanvasObj.transform);
				pib.currentType = "image";
				// Image stickers have no text, so the color and edit buttons are hidden and their
				// fields nulled. The handlers and hit tests then skip those buttons. Init has
				// already run with them set.
				pib.ObjColor.GetComponent<UISprite> ().color = Color.clear;
				pib.ObjColor.SetActive (false);
				pib.ObjColor = null;
				pib.ObjEdit.SetActive (false);
				pib.ObjEdit = null;
				pib.OnCloseBtnClicked = OnCloseBtnClicked;
				LivePasterList.Add (Paster);
			}
			break;
		case "image_text":
			{
				GameObject Paster;
				Paster = Instantiate (Resources.Load ("Paster")) as GameObject;
				PasterItemBtn pib = Paster.GetComponentInChildren<PasterItemBtn>();
				pib.currentType = "image_text";
				pib.Init (tex, true, CanvasObj.transform);
				pib.OnCloseBtnClicked = OnCloseBtnClicked;
				// A parse error is logged and the sticker is still listed. It keeps its color
				// button, because the lines that hide it are skipped.
				try { 
					string[] cordi = _data.sticker_text_coordinates.Split('|');

					if(cordi.Length!=4){
						Debug.LogError("_data.sticker_text_coordinates = " + _data.sticker_text_coordinates);
						// break leaves the switch, so the sticker is tracked here first.
						LivePasterList.Add(Paster);
						break;
					}

					// The default "0|0|0.9|0.9" gives zero offsets and 0.9 ratios, so the label
					// covers 90% of each side of the image.
					float posX = float.Parse (cordi[0]);
					float posY = float.Parse (cordi[1]);
					float widRatio = float.Parse (cordi[2]);
					float heiRatio = float.Parse (cordi[3]);
					int fontsie = int.Parse (_data.sticker_text_size);

					AddInputTextField(Paster.transform.FindChild("PasterTex").gameObject, _data.sticker_type, posX, posY, widRatio, heiRatio, _data.sticker_text_font, fontsie, _data.sticker_text, _data.sticker_text_color);
					pib.ObjColor.SetActive(false);
					pib.ObjColor = null;
				} catch {
					Debug.LogError ("CreatePasterObject failed: " + _data);
				}
				LivePasterList.Add(Paster);
			}
			break;
		case "text":
			{
				GameObject Paster;
				Paster = Instantiate (Resources.Load ("Paster_textOnly")) as GameObject;
				PasterItemBtn pib = Paster.GetComponentInChildren<PasterItemBtn>();
				pib.Init(null, true, CanvasObj.transform);
				pib.OnCloseBtnClicked = OnCloseBtnClicked;
				pib.currentType = "text";

				try { 
					string[] cordi = _data.sticker_text_coordinates.Split('|');

					if(cordi.Length!=4){
						Debug.LogError("_data.sticker_text_coordinates = " + _data.sticker_text_coordinates);
						LivePasterList.Add(Paster);
						break;
					}

					// Text-only labels use zero offset and full ratios, and the frame is sized to
					// fit the label.
					float posX = 0f;
					float posY = 0f;
					float widRatio = 1f;
					float heiRatio = 1f;
					int fontsie = int.Parse (_data.sticker_text_size);
					AddInputTextField(Paster.transform.FindChild("PasterTex").gameObject, _data.sticker_type, posX, posY, widRatio, heiRatio, _data.sticker_text_font, fontsie, _data.sticker_text);

					UIWidget tempLabelObj = Paster.GetComponentInChildren<UILabel> ();
					pib  = Paster.GetComponentInChildren<PasterItemBtn>();
					// The scale handle is linked to the label. Then the text is set and the frame
					// is refitted to the label plus a margin.
					pib.ObjScale.GetComponent<UIDragScaleAndRotate> ().inputLabel = tempLabelObj;

					Paster.GetComponentInChildren<UIInput>().value = _data.sticker_text;

					TextInputScale tis = Paster.GetComponentInChildren<TextInputScale>();
					tis.ResizeSelfAccordingtoLabel();
				} catch {
					Debug.LogError ("CreatePasterObject failed: " + _data.CreateJson());
				}

				LivePasterList.Add (Paster);
			}
			break;
		case "character":
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Instantiates PasterLabel under fatherObj at depth 5 and links its TextInputScale to
	/// fatherObj's widget. image_text labels get placement ratios, shrink their text to fit, and
	/// are sized at once. text labels resize freely, and their onChange list is replaced by one
	/// handler that refits the frame on every edit. Any other type leaves an unconfigured label and
	/// logs an error.
	/// </summary>
	public void AddInputTextField(GameObject fatherObj, string type, float _x, float _y, float _width, float _height, string _fontName, int _fontSize, string _defaultText)
	{
		GameObject go = Instantiate (Resources.Load ("PasterLabel")) as GameObject;
		go.GetComponent<UILabel> ().depth = 5;
		go.transform.parent = fatherObj.transform;
		go.GetComponent<UILabel> ().fontSize = _fontSize;
		TextInputScale tempScaleScript = go.GetComponentInChildren<TextInputScale>();
		tempScaleScript.parentWidget = fatherObj.GetComponent<UIWidget>();
		if (type.Equals ("image_text")) {
			tempScaleScript.posXbias = _x;
			tempScaleScript.posYbias = _y;
			tempScaleScript.widthRatio = _width;
			tempScaleScript.heightRatio = _height;

			go.GetComponent<UILabel> ().overflowMethod = UILabel.Overflow.ShrinkContent;
			tempScaleScript.currentResizeType = TextInputScale.resizeType_image;
			go.GetComponent<UILabel> ().text = _defaultText;

			go.GetComponent<UIInput> ().activeTextColor = Color.white;
			go.GetComponent<UIInput> ().label.color = Color.white;

			tempScaleScript.ResetSize ();

		} else if (type.Equals ("text")) {
			tempScaleScript.currentResizeType = TextInputScale.resizeType_label;
			go.GetComponent<UILabel> ().overflowMethod = UILabel.Overflow.ResizeFreely;
			tempScaleScript.GetComponent<UIInput>().onChange = new List<EventDelegate> { new EventDelegate(tempScaleScript, "ResizeSelfAccordingtoLabel") };

			go.GetComponent<UIInput> ().activeTextColor = Color.white;
			go.GetComponent<UIInput> ().label.color = Color.white;
		} else {
			Debug.LogError ("AddInputTextField: type = " + type);
		}

		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Same as the overload above, except that image_text labels take their color from _color. Each
	/// part is divided by 255, so "255|128|0|255" gives (1, about 0.5, 0, 1). A wrong part count or
	/// a parse error leaves the color white, and text labels stay white in every case.
	/// </summary>
	public void AddInputTextField(GameObject fatherObj, string type, float _x, float _y, float _width, float _height, string _fontName, int _fontSize, string _defaultText, string _color)
	{
		Color textColor = Color.white;

		try { 
			string[] colors = _color.Split('|');

			if(colors.Length==4){
				textColor = new Color(float.Parse(colors[0]) / 255f, float.Parse(colors[1]) / 255f, float.Parse(colors[2]) / 255f, float.Parse(colors[3]) / 255f);
				Debug.Log("co = " + textColor.ToString());
			} else {
				Debug.LogError("wrong color: _color = " + _color);
			}
			
		} catch {
			Debug.LogError("wrong color: _color = " + _color);
		}

		GameObject go = Instantiate (Resources.Load ("PasterLabel")) as GameObject;
		go.GetComponent<UILabel> ().depth = 5;
		go.transform.parent = fatherObj.transform;
		go.GetComponent<UILabel> ().fontSize = _fontSize;
		TextInputScale tempScaleScript = go.GetComponentInChildren<TextInputScale>();
		tempScaleScript.parentWidget = fatherObj.GetComponent<UIWidget>();
		if (type.Equals ("image_text")) {
			tempScaleScript.posXbias = _x;
			tempScaleScript.posYbias = _y;
			tempScaleScript.widthRatio = _width;
			tempScaleScript.heightRatio = _height;
			
			go.GetComponent<UILabel> ().overflowMethod = UILabel.Overflow.ShrinkContent;
			tempScaleScript.currentResizeType = TextInputScale.resizeType_image;
			go.GetComponent<UILabel> ().text = _defaultText;
			
			go.GetComponent<UIInput> ().activeTextColor = textColor;
			go.GetComponent<UIInput> ().label.color = textColor;
			
			tempScaleScript.ResetSize ();
			
		} else if (type.Equals ("text")) {
			tempScaleScript.currentResizeType = TextInputScale.resizeType_label;
			go.GetComponent<UILabel> ().overflowMethod = UILabel.Overflow.ResizeFreely;
			tempScaleScript.GetComponent<UIInput>().onChange = new List<EventDelegate> { new EventDelegate(tempScaleScript, "ResizeSelfAccordingtoLabel") };
			
			go.GetComponent<UIInput> ().activeTextColor = Color.white;
			go.GetComponent<UIInput> ().label.color = Color.white;
		} else {
			Debug.LogError ("AddInputTextField: type = " + type);
		}
		
		Resources.UnloadUnusedAssets();
	}
	#endregion

	/// <summary>
	/// Because canEdit is static, this enables or disables every sticker and switches TouchCtrlUI
	/// input to match.
	/// </summary>
	public void PasterControllSwitch(bool isOpen)
	{
		PasterItemBtn.canEdit = isOpen;
		TouchCtrlUI.GetInstance.canInputCtrl = isOpen;
	}

	void Awake(){
		_instance = this;
	}

	/// <summary>
	/// confirm hides the buttons on active stickers tagged PasterItem, retags them PasterItemSure,
	/// and then hides buttons on all confirmed stickers. cancel destroys every active sticker still
	/// tagged PasterItem, so only confirmed stickers survive. Any value clears the move target.
	/// </summary>
	public void WhenPasterBtnOnClick(string value)
	{
        if (value.Equals("confirm"))
        {
			GameObject[] foundPaster = GameObject.FindGameObjectsWithTag("PasterItem");
            foreach (GameObject item in foundPaster){
                if (item == null)
                    continue;
                item.GetComponentInChildren<PasterItemBtn>().DisplayChildrenBtns(false);
                item.tag = "PasterItemSure";
            }

			GameObject[] foundPasterSure = GameObject.FindGameObjectsWithTag("PasterItemSure");
			foreach (GameObject item in foundPasterSure){
				if (item == null)
					continue;
				item.GetComponentInChildren<PasterItemBtn>().DisplayChildrenBtns(false);
				item.tag = "PasterItemSure";
			}
        }
        else if (value.Equals("cancel"))
        {
			GameObject[] foundPaster = GameObject.FindGameObjectsWithTag("PasterItem");
			foreach (GameObject item in foundPaster){
				if (item != null){
					LivePasterList.Remove(item);
					Destroy (item);
				}
			}
        }
        TouchCtrlUI.GetInstance.optionObj = null;
	}

	public void CloseOtherEditPasterObject(PasterItemBtn _exception)
	{
		// Only active components are found, and every selected one except _exception is
		// deselected.
		PasterItemBtn[] pasterItemList = FindObjectsOfType(typeof(PasterItemBtn)) as PasterItemBtn[];
		foreach (var item in pasterItemList) {
			if(item!=_exception && item.state == true)
			{
				item.DeselectSelf();
			}
		}
	}

	//	关闭按钮触发回调方法
	public void OnCloseBtnClicked(GameObject obj)
	{
		// Null or unlisted objects are ignored.
		if (obj != null) {
			if (LivePasterList.Contains (obj)) {
				LivePasterList.Remove (obj);
			}
		}
	}

	public void DeletePasters(string deletType)
	{
		// The loop walks backward, so removing an entry does not shift the entries still to be
		// visited. The object removed is the PasterItemBtn's parent, which Init made the sticker
		// root.
		for (int i = LivePasterList.Count - 1; i >= 0; i--) {
			PasterItemBtn pib = LivePasterList[i].GetComponentInChildren<PasterItemBtn>();
			if(pib.currentType.Equals(deletType)){
				LivePasterList.Remove(pib.transform.parent.gameObject);
				Destroy(pib.transform.parent.gameObject);
			}
		}
	}
	
	public bool HasTheType(string type)
	{
		// The scan stops at the first listed sticker whose currentType matches exactly.
		for (int i = 0; i < LivePasterList.Count; i++) {
			PasterItemBtn pib = LivePasterList[i].GetComponentInChildren<PasterItemBtn>();
			if(pib.currentType.Equals(type)){
				return true;
			}
		}

		return false;
	}
}
