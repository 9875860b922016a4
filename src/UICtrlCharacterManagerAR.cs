/*
 * Manages the character-edit buttons. They fade in when editing begins on the EvenTouch_AR found
 * on _characterController, then fade out and deactivate when editing ends. Each FixedUpdate steps
 * the fade and, while the buttons are showing, keeps the first one under the current character
 * bound. ActiveBtns only sets the target state.
 */
using UnityEngine;

public class UICtrlCharacterManagerAR : MonoBehaviour {

  public static UICtrlCharacterManagerAR GetInstance {
    get { return _instance; }
  }

  private static UICtrlCharacterManagerAR _instance;

  public Camera uiCam;
  public Camera WorldCam;
  public UIWidget[] btns;
  public MyTouch.IControlTarget btnEventHandler;

  				float currentAlpha = 0;
  				bool isShowingBtns = true;
  float showSpeed = 5f;
  void Awake() {
    _instance = this;
  }

  void Start() {
    // isShowingBtns starts true, so this call flips it and the buttons start hidden.
    ActiveBtns(false);

    EvenTouch_AR touchControl = GameObject.Find("_characterController").GetComponent<EvenTouch_AR>();
    UICtrlBtn ctrlBtn = UICtrlBtn.GetUICtrlBtn(btns[0].gameObject);
    ctrlBtn.Init(uiCam, touchControl);

    touchControl.beginEditDelegate = delegate () {
      ActiveBtns(true);
    };

    touchControl.endEditDelegate = delegate () {
      ActiveBtns(false);
    };
  }

  void FixedUpdate() {
    if (CharacterBounds.currentBound != null) {
      if (isShowingBtns) {
        // Offsets from the bound's centre by its largest side over 1.5 along the camera's down
        // direction, then maps viewport to UI space at depth 0.
        Vector3 btnViewportPos = WorldCam.WorldToViewportPoint(CharacterBounds.currentBound.transform.position
            + CharacterBounds.currentBound.GetMaxScaleSide / 1.5f * -WorldCam.transform.up.normalized);
        btns[0].transform.position = uiCam.ViewportToWorldPoint(new Vector3(btnViewportPos.x, btnViewportPos.y, 0));
      }

    }
    UpdateBtnAlpha();
  }

  public void ShowHideBtns(float _alpha) {
    foreach (UIWidget widget in btns) {
      widget.gameObject.GetComponent<UIWidget>().alpha = _alpha;
    }
  }

  public void ActiveBtns(bool isActive) {
    // Repeated requests are ignored. Activation is immediate, but deactivation waits for the fade
    // to reach 0.
    if (isShowingBtns == isActive) { return; }
    if (isActive) {
      foreach (UIWidget widget in btns) {
        widget.gameObject.SetActive(true);
      }
    }
    isShowingBtns = isActive;
  }

  void UpdateBtnAlpha() {
    if (btns.Length == 0) {
      return;
    }
    // The first button's alpha drives the fade; at 5 per second, a full fade takes 0.2 s.
    currentAlpha = btns[0].alpha;
    if (isShowingBtns && currentAlpha < 1.0f) {
      currentAlpha += Time.deltaTime * showSpeed;
    }
    if (!isShowingBtns && currentAlpha > 0f){
      currentAlpha -= Time.deltaTime * showSpeed;
      if (currentAlpha <= 0) {
        foreach (UIWidget widget in btns) {
          widget.gameObject.SetActive(false);
        }
      }
    }
    currentAlpha = Mathf.Clamp01(currentAlpha);
    ShowHideBtns(currentAlpha);
  }

  public Vector3 GetBtnsCenter() {
    Vector3 sum = Vector3.zero;
    foreach (UIWidget b in btns) {
      sum += b.transform.position;
    }
    return sum / btns.Length;
  }

}
