/*
 * Drives one sticker on the canvas. The field state records whether the sticker is selected, and
 * the sticker shows or hides its control buttons to match. It also handles the close, flip, color
 * and edit buttons. Each frame, Update turns the release of a click or touch into hit tests
 * against the sticker and button colliders, then selects or deselects the sticker. SelectSelf and
 * DeselectSelf work with the PasterObjectController singleton, which deselects the other stickers,
 * and with TouchCtrlUI, which takes the selected transform as its move target. Init must run
 * first, because it finds the camera that the hit tests need.
 */
using UnityEngine;
using System;

public class PasterItemBtn : MonoBehaviour {

	public delegate void DestroyPasterDelegate(GameObject obj);
	/// <summary>
	/// The controller sets this callback. It is called with the sticker root just before close
	/// destroys it.
	/// </summary>
	public DestroyPasterDelegate OnCloseBtnClicked;

	/// <summary>
	/// This flag is shared by all stickers. When it is false, Update and the button handlers return
	/// at once.
	/// </summary>
	public static bool canEdit = true;

	public bool state = true;
	public bool isShowBtn = true;
	bool isMainObject = true;
	private bool hasLabel = false;

	private Vector3 touchBeginPosition = Vector3.zero;
	private Vector2 touchBeginPosition_vec2 = Vector2.zero;

	public string currentType = "image";

	/// <summary>
	/// This object's parent becomes the sticker root: it is renamed and moved under _parent, while
	/// this object is reset to the parent's origin at unit scale. If a color button exists, the
	/// color flag is cleared and the button shows the black sprite, so the next color click turns
	/// the text black.
	/// </summary>
	public void Init(Texture _tex, bool _hasLabel, Transform _parent)
	{
		gameObject.GetComponent<UITexture> ().mainTexture = _tex;
		hasLabel = _hasLabel;
		this.transform.parent.name = "Paster";
		this.transform.parent.parent = _parent;
		this.transform.localPosition = Vector3.zero;
		this.transform.localScale = Vector3.one;
		isMainObject = true;
		TouchCtrlUI.GetInstance.optionObj = this.transform;

		// The camera is found by name. Update hit-tests only when it was found, but
		// CaculateTouchState and GetRayCast use it without a check.
		uiCamera = GameObject.Find ("uiCamera");

		uiFrame = transform.FindChild ("Frame").GetComponent<UISprite>();

		if (ObjColor != null) 
		{
			isBlackColor = false;
			ObjColor.GetComponent<UIButton>().normalSprite = "black";
			ObjColor.GetComponent<UISprite>().spriteName = "black";
			Debug.Log("black");
		}

		SelectSelf ();
	}

	void OnEnable()
	{
	}

	/// <summary>
	/// These hold the results of the latest CaculateTouchState call. A button flag keeps its old
	/// value once that button's field is null.
	/// </summary>
	bool isPasterContains;
	bool isCloseContains;
	bool isScaleContains;
	bool isRotateContains;
	bool isColorContains;
	bool isEditContains;

	bool hasTouchMoved;
	UISprite uiFrame;

	/// <summary>
	/// In the Windows editor, input comes from the mouse; on iPhone and Android, it comes from the
	/// first touch. A selected sticker deselects on a release that hits none of its buttons with
	/// the pointer where it was pressed, and a still click on the sticker body also qualifies. An
	/// unselected sticker selects itself when the release lands inside its own collider.
	/// </summary>
	void Update()
	{
		if (!canEdit) {
			return;
		}

		if (state) {
			if (Application.platform == RuntimePlatform.WindowsEditor) {
				if (uiCamera != null) {
					if (Input.GetMouseButtonDown (0)) {
						touchBeginPosition = Input.mousePosition;
					}

					if (Input.GetMouseButtonUp (0)) {

						Debug.Log (" state = true");
						CaculateTouchState ();

						if (!isCloseContains
							&& !isScaleContains
							&& !isRotateContains
							&& !isColorContains
							&& !isEditContains
							&& touchBeginPosition == Input.mousePosition) {

							// For 0.1 s after a double-click, the sticker stays selected, so the
							// text input it focused stays active.
							if (isDoubleClicked) {
								return;
							}

							Debug.Log ("can  deseltself");
							DeselectSelf ();
						}
					}

					if (Input.GetMouseButtonUp (0)) {
						Debug.Log ("isPasterContains = " + isPasterContains + " ; isCloseContains = " + isCloseContains + "  ;  isRotateContains = " + isRotateContains + "  ;  isScaleContains = " + isScaleContains + " ; isColorContains = "
						+ isColorContains + " ; isEditContains = " + isEditContains);
					}
				}
			}

			
			if (Application.platform == RuntimePlatform.IPhonePlayer
			    || Application.platform == RuntimePlatform.Android) {
				if (uiCamera != null && Input.touchCount > 0) {
					if (Input.touches [0].phase == TouchPhase.Began) {
						touchBeginPosition_vec2 = Input.touches [0].position;
						hasTouchMoved = false;
					}

					if (!hasTouchMoved) {
						if (Input.touches [0].phase == TouchPhase.Moved) {
							hasTouchMoved = true;
						}
					}

					if (Input.touches [0].phase == TouchPhase.Ended) {

						Debug.Log (" state = true");
						CaculateTouchState ();

						if (!isCloseContains
							&& !isScaleContains
							&& !isRotateContains
							&& !isColorContains
							&& !isEditContains
							&& touchBeginPosition_vec2 == Input.touches [0].position) {

							if (isDoubleClicked) {
								return;
							}

							Debug.Log ("can  deseltself");
							DeselectSelf ();
						} else {
							Debug.Log ("can not deseltself");
						}
					}

					if (Input.touches [0].phase == TouchPhase.Ended) {
						Debug.Log ("isPasterContains = " + isPasterContains + " ; isCloseContains = " + isCloseContains + "  ;  isRotateContains = " + isRotateContains + "  ;  isScaleContains = " + isScaleContains + " ; isColorContains = "
						+ isColorContains + " ; isEditContains = " + isEditContains);
					}
				}
			}
		} else {
			// Every platform other than the Windows editor reads the first touch here.
			if (Application.platform != RuntimePlatform.WindowsEditor) {
				
				if (Input.touchCount > 0 && Input.touches [0].phase == TouchPhase.Ended) {
					
					Debug.Log (" state = false");
					CaculateTouchState ();

					if (isPasterContains) {
						state = true;
						SelectSelf ();
					}
				}
			} else {
				if (Input.GetMouseButtonUp (0)) {
					
					Debug.Log (" state = false");
					CaculateTouchState ();

					if (isPasterContains) {
						state = true;
						SelectSelf ();
					}
				}
			}
		}
	}

	/// <summary>
	/// The pointer is projected through the UI camera at the z of the second UIRoot, so at least
	/// two UIRoots must exist. Then the z is replaced with this object's local z before the
	/// collider bounds are tested. The sticker and each non-null button need a BoxCollider.
	/// </summary>
	public void CaculateTouchState()
	{
		Vector3 pointerWorldPos = Vector3.zero;

		if (Application.platform == RuntimePlatform.WindowsEditor) {
			pointerWorldPos = uiCamera.GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, UIRoot.list [1].transform.localPosition.z));
			pointerWorldPos = new Vector3 (pointerWorldPos.x, pointerWorldPos.y, this.transform.localPosition.z);
		} else {
			pointerWorldPos = uiCamera.GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (Input.touches [0].position.x, Input.touches [0].position.y, UIRoot.list [1].transform.localPosition.z));
			pointerWorldPos = new Vector3 (pointerWorldPos.x, pointerWorldPos.y, this.transform.localPosition.z);
		}

		isPasterContains = this.GetComponent<BoxCollider> ().bounds.Contains (pointerWorldPos);
		if (ObjClose) {
			isCloseContains = ObjClose.GetComponent<BoxCollider> ().bounds.Contains (pointerWorldPos);
		}
		if (ObjScale) {
			isScaleContains = ObjScale.GetComponent<BoxCollider> ().bounds.Contains (pointerWorldPos);
		}
		if (ObjRotate) {
			isRotateContains = ObjRotate.GetComponent<BoxCollider> ().bounds.Contains (pointerWorldPos);
		}
		if (ObjColor) {
			isColorContains = ObjColor.GetComponent<BoxCollider> ().bounds.Contains (pointerWorldPos);
		}
		if (ObjEdit) {
			isEditContains = ObjEdit.GetComponent<BoxCollider> ().bounds.Contains (pointerWorldPos);
		}
	}

	public GameObject ObjClose;
	public GameObject ObjScale;
	public GameObject ObjRotate;
	public GameObject ObjColor;
	public GameObject ObjEdit;
	private GameObject uiCamera;

	#region Close
	/// <summary>
	/// The callback gets the root before Destroy, so the controller can drop it from its list.
	/// </summary>
	public void OnClickCloseBtn(GameObject btn)
	{
		if (!canEdit) {
			return;
		}

		Debug.Log ("Close");

		if (OnCloseBtnClicked != null) {
			OnCloseBtnClicked (gameObject.transform.parent.gameObject);
		}
		Destroy (gameObject.transform.parent.gameObject);
	}
	#endregion

	#region OnClickRotateBtn
	/// <summary>
	/// This toggles the texture between no flip and a horizontal mirror. Any other flip value, such
	/// as vertical, goes back to none.
	/// </summary>
	public void OnClickRotateBtn(GameObject btn)
	{
		if (!canEdit) {
			return;
		}

		if (ObjRotate == null) {
			return;
		}

		if (this.transform.GetComponent<UITexture> ().flip == UIBasicSprite.Flip.Nothing) {
			this.transform.GetComponent<UITexture> ().flip = UIBasicSprite.Flip.Horizontally;
		} else {
			this.transform.GetComponent<UITexture> ().flip = UIBasicSprite.Flip.Nothing;
		}
	}
	#endregion
	

	bool isBlackColor;
    /// <summary>
    /// Each click switches the text between black and white, and the button shows the other color.
    /// Starting from a cleared flag, the first click gives black text and a white sprite. Nothing
    /// happens without a UIInput child.
    /// </summary>
    public void OnClickColorBtn(GameObject btn)
	{
		Debug.Log ("OnClickColorBtn");

		if (!canEdit) {
			return;
		}

        if (ObjColor == null) {
            return;
        }

		UIInput tempLabelInputField = (gameObject.GetComponentInChildren<UIInput> ());
		if (tempLabelInputField != null) {
			isBlackColor = !isBlackColor;
			if (isBlackColor) {
				tempLabelInputField.activeTextColor = Color.black;
				tempLabelInputField.label.color = Color.black;
				ObjColor.GetComponent<UIButton> ().normalSprite = "white";
				ObjColor.GetComponent<UISprite> ().spriteName = "white";
			} else {
				tempLabelInputField.activeTextColor = Color.white;
				tempLabelInputField.label.color = Color.white;
				ObjColor.GetComponent<UIButton> ().normalSprite = "black";
				ObjColor.GetComponent<UISprite> ().spriteName = "black";
			}
		}
	}

	public void OnClickEditBtn(GameObject btn)
	{
		Debug.Log ("OnClickEditBtn");

		if (!canEdit) {
			return;
		}

		if (ObjEdit == null) {
			return;
		}

		UIInput tempLabelInputField = (gameObject.GetComponentInChildren<UIInput>());
		if (tempLabelInputField != null) {
			tempLabelInputField.SetSelect(true);
		}
	}

	/// <summary>
	/// Textures and labels stay enabled; the buttons, frame and other widgets follow state.
	/// </summary>
	public void DisplayChildrenBtns()
	{
        isShowBtn = state;
        UIWidget[] childBtns = GetComponentsInChildren<UIWidget> ();
		foreach (UIWidget tempBtn in childBtns) 
		{
			if (tempBtn is UITexture || tempBtn is UILabel) {
				tempBtn.enabled = true;	
			} else {
				tempBtn.enabled = state;
			}
		}
	}

	public void DisplayChildrenBtns(bool isShow)
	{
		state = isShow;
        DisplayChildrenBtns();
	}

	#region selectSelf / deselectSelf

	/// <summary>
	/// State and buttons are set first. Then every other selected sticker is deselected, and then
	/// this transform becomes the move target. The depths put the image at 1, the buttons at 2 and
	/// the label at 3.
	/// </summary>
	public void SelectSelf()
	{
		Debug.Log ("SelectSelf");
		DisplayChildrenBtns (true);

		PasterObjectController.GetInstance.CloseOtherEditPasterObject (this);
		TouchCtrlUI.GetInstance.optionObj = this.transform;
		TouchCtrlUI.GetInstance.OptionObjectChange();
		TouchCtrlUI.GetInstance.InitMove ();

		UIWidget[] childBtns = gameObject.GetComponentsInChildren<UIWidget>();
		foreach (UIWidget tempBtn in childBtns) 
		{
			if (tempBtn is UITexture) {
				tempBtn.depth = 1;
			} else if (tempBtn is UILabel) {
				tempBtn.depth = 3;
			} else {
				tempBtn.depth = 2;
			}
		}
	}

	public void DeselectSelf()
	{
		Debug.Log ("DeselectSelf");
		DisplayChildrenBtns (false);
		// The target is cleared only if it is still this sticker, so a sticker selected later
		// keeps moving.
		if (TouchCtrlUI.GetInstance.optionObj == this.transform) {
			TouchCtrlUI.GetInstance.optionObj = null;
			TouchCtrlUI.GetInstance.RemoveMove ();
		}

		// Every UILabel here needs a UIInput, and on text stickers a TextInputScale, because
		// neither is null-checked. The label drops to depth 1 and the other widgets drop to 0.
		UIWidget[] childBtns = gameObject.GetComponentsInChildren<UIWidget>();
		foreach (UIWidget tempBtn in childBtns) 
		{
			if (tempBtn is UILabel) {
				tempBtn.depth = 1;
				tempBtn.GetComponent<UIInput> ().SetSelect (false);

				if (currentType.Equals ("text")) {
					tempBtn.GetComponent<TextInputScale> ().ResizeSelfAccordingtoLabel();
				}
			} else {
				tempBtn.depth = 0;
			}
		}
	}

	#endregion


	/// <summary>
	/// Drag start selects the sticker. Drag end only stops the move and leaves the sticker
	/// selected.
	/// </summary>
	public void OnDragStart()
	{
		if (!canEdit) {
			return;
		}

		SelectSelf ();
	}

	public void OnDragEnd()
	{
		TouchCtrlUI.GetInstance.RemoveMove ();
	}
	
	/// <summary>
	/// This works only for stickers created with a label. After the input is focused,
	/// isDoubleClicked stays true for 0.1 s, so the same release seen by Update does not deselect
	/// the sticker.
	/// </summary>
	public void OnDoubleClick()
	{
		Debug.LogError ("OnDoubleClick");
		if (!canEdit) {
			return;
		}

		if (!hasLabel) {
			return;
		}

		SelectSelf ();
		
		Debug.LogError ("input");
		UIInput tempLabelInputField = (gameObject.GetComponentInChildren<UIInput> ());
		if (tempLabelInputField != null) {
			tempLabelInputField.SetSelect (true);
			if (tempLabelInputField.value.Equals (DefaultValue)) {
				tempLabelInputField.value = string.Empty;
			}
			Debug.Log ("set input . true");
		}


		isDoubleClicked = true;
		Invoke ("SetIsDoubleClickedToFalse", 0.1f);
	}

	void SetIsDoubleClickedToFalse()
	{
		isDoubleClicked = false;
	}

	bool isDoubleClicked;

    private string DefaultValue = string.Empty;

	/// <summary>
	/// Casts a ray of up to 100 units from a screen position and returns true if any hit, not only
	/// the nearest, is co.
	/// </summary>
	public bool GetRayCast(Collider co, Vector3 position)
	{
		RaycastHit[] hits ;
		Ray ray = uiCamera.GetComponent<Camera>().ScreenPointToRay( position);
		
		hits = Physics.RaycastAll(ray, 100);

		for (int i = 0; i < hits.Length; i++)
		{
			if (hits [i].transform == co.transform) {
                return true;
			}
		}

		return false;
	} 
}
