/*
 * Fades a gesture hint sprite in and out as touch states arrive from EvenTouch_new, showing a drag
 * or rotate icon with a localized label. Handlers are added in OnEnable and removed in OnDisable.
 * HintSwitch only sets a fade direction. Update moves timeAccumulate by that direction each frame
 * and turns it into alpha. Between the CaptureHide and CaptureShow events the sprite is kept
 * hidden.
 */
using UnityEngine;

public class GestureHinter : MonoBehaviour {

    private bool isDoingHint = false;
    private UISprite thisSprite;
    private Camera uiCamera;
    private bool isCapturingScreen = false;
    private bool isTweeningAlpha = false;
    private float timeAccumulate = 0;
    /// <summary>
    /// Fade length in seconds; timeAccumulate runs between 0 and this value, and alpha is their
    /// ratio.
    /// </summary>
    private float timeAll = 0.15f;
    private int fadeDirection = 1;
    private float maxScale = 3.0f;
	// Use this for initialization
	void Start () {
        thisSprite = this.gameObject.GetComponent<UISprite>();
        uiCamera = GameObject.Find("uiCamera").GetComponent<Camera>();

        thisSprite.width = thisSprite.GetAtlasSprite().width;
        thisSprite.height = thisSprite.GetAtlasSprite().height;
        
	}

    void OnEnable()
    {
        EvenTouch_new.OnTouchHint += HandleOnEventTouchStateChange;
        CaptureScreen.CaptureHide += HandleCaptureHide;
        CaptureScreen.CaptureShow += HandleCaptureShow;
    }

    void OnDisable()
    {
        EvenTouch_new.OnTouchHint -= HandleOnEventTouchStateChange;
        CaptureScreen.CaptureHide -= HandleCaptureHide;
        CaptureScreen.CaptureShow -= HandleCaptureShow;
    }

    private void HandleCaptureHide()
    {
        isCapturingScreen = true;
    }

    private void HandleCaptureShow()
    {
        isCapturingScreen = false;
    }

    void HandleOnEventTouchStateChange(EvenTouch_new.EventTouchState _currentState, EvenTouch_new.EventTouchState _lastState)
    {
        Debug.Log("_currentState = " + _currentState);
        if (_currentState == EvenTouch_new.EventTouchState.move)
        {
            thisSprite.spriteName = "gesture_01";
            thisSprite.height = 80;
            // Integer math keeps the atlas sprite's aspect ratio at 80 pixels high: a 120x60 atlas
            // sprite gives 80*120/60 = 160 wide.
            thisSprite.width = 80 * thisSprite.GetAtlasSprite().width / thisSprite.GetAtlasSprite().height;
            HintSwitch(true);
            isDoingHint = true;
            this.gameObject.GetComponentInChildren<UILabel>().text = Localization.Get("Label_Help_Drag");
        }
        else if (_currentState == EvenTouch_new.EventTouchState.rotate_x_add || _currentState == EvenTouch_new.EventTouchState.rotate_x_sub || _currentState == EvenTouch_new.EventTouchState.rotate_y_add || _currentState == EvenTouch_new.EventTouchState.rotate_y_sub)
        {
            thisSprite.spriteName = "gesture_05";
            thisSprite.height = 80;
            thisSprite.width = 80 * thisSprite.GetAtlasSprite().width / thisSprite.GetAtlasSprite().height;
            HintSwitch(true);
            isDoingHint = true;
            this.gameObject.GetComponentInChildren<UILabel>().text = Localization.Get("Label_Help_Rotate");
        }
        else
        {
            // Any other state starts a fade-out, and the label text is left as it was.
            HintSwitch(false);
            isDoingHint = false;
        }
    }

    private void HintSwitch(bool _isShow)
    {
        Debug.Log("HintSwitch: " + _isShow);
        // Clamping to 0..timeAll makes a new fade start from the alpha shown now, since a finished
        // fade leaves the counter just past either end.
        if (timeAccumulate < 0)
        {
            timeAccumulate = 0;
        }
        if (timeAccumulate > timeAll)
        {
            timeAccumulate = timeAll;
        }

        isTweeningAlpha = true;

        if (_isShow)
        {
            fadeDirection = 1;
        }
        else
        {
            fadeDirection = -1;
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
	    // While a capture is in progress, the hint is hidden every frame and any fade stops. After
	    // CaptureShow it stays hidden until the next touch-state event calls HintSwitch.
	    if (isCapturingScreen)
        {
            isTweeningAlpha = false;
            thisSprite.alpha = 0;
        }
        if (isTweeningAlpha)
        {
            timeAccumulate += fadeDirection * Time.deltaTime;
            if (timeAccumulate < 0)
            {
                isTweeningAlpha = false;
                thisSprite.alpha = 0;
            }
            else if (timeAccumulate >= timeAll)
            {
                isTweeningAlpha = false;
                thisSprite.alpha = 1;
            }
            else
            {
                // Midway values map linearly: at 60 fps each frame adds about 0.0167 s, so a full
                // fade takes about 9 frames, and 0.075 s gives alpha 0.5.
                thisSprite.alpha = timeAccumulate / timeAll;
            }
        }
	}
}
