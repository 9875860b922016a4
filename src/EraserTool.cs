/*
 * Lets the user paint alpha into a working copy of a texture and undo whole strokes. In Erase or
 * Recovery mode, mouse or single-touch input becomes a queue of screen points in _operationTrack
 * that moves half as far as the pointer. FixedUpdate walks the queue, stamping the brush into tex
 * through CheckPoint and recording each stamp for the open stroke. A finished stroke is copied
 * into _optionList, and OptionListSubItem undoes the newest one by stamping its points again with
 * the opposite mode. t holds a second pixel copy that EraseComplete commits to or restores from,
 * and the bigger view follows the brush during a stroke.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EraserTool : MonoBehaviour
{
    public enum BrushShape
    {
        Circle,
        Square
        ,Gradual
    }

    public enum BrushSize
    {
        Tiniest,
        Tiny,
        Normal,
        Larage,
        Laragest

    }

    public enum OpeartionMode
    {
        None,
        Erase,
        Recovery,
        Move
    }
	/// <summary>
	/// Set true by each stamp in FixedUpdate and set false only by ResetTextureToOriginal.
	/// </summary>
	public bool  hasEditPhoto;
	
    /// <summary>
    /// The stroke being drawn. It is a struct, so its fields are changed in place through this
    /// field, and its _dots list is reused across strokes.
    /// </summary>
    public EraserTool.OneEraserOperation _currentOption;
    /// <summary>
    /// Finished strokes, oldest first. Each one holds its own copy of the dots.
    /// </summary>
    public List<EraserTool.OneEraserOperation> _optionList;
    /// <summary>
    /// Index of the newest stroke in _optionList, or -1 when the list is empty. OptionListAddItem
    /// and OptionListSubItem keep it at Count - 1.
    /// </summary>
    public int _optionListIndex;

    private static EraserTool _eraserTool;
    /// <summary>
    /// Static, so the shape is shared by every EraserTool. Live stamps read it, while undo uses the
    /// shape saved with each stroke.
    /// </summary>
    public static EraserTool.BrushShape _brashShape = BrushShape.Circle;

    public EraserTool.OpeartionMode _opeartionMode;

    /// <summary>
    /// Reference UI width and height. Start rescales rootW to the screen's aspect: a 1080x1920
    /// screen gives (int)(1334 * 1080 / 1920) = 750. CheckSize uses rootW to turn UI sizes into
    /// texture pixels.
    /// </summary>
    int rootW = 750;
    int rootH = 1334;





    public UITexture uiTex;
    public Texture2D t;
    public Camera _uiCamera;


    public UIPanel _biggerView;
    public Camera _biggerCam;



    public bool mouseMode;
    public bool isTranslucent;


    /// <summary>
    /// Caps how many track steps one FixedUpdate call processes, so a long queue is spread over
    /// several calls.
    /// </summary>
    public int maxLoopRef = 35;
    public float maxStepFactor = 3f;//每帧路径点前进的长度

    /// <summary>
    /// Record of one stroke: the screen points that were stamped, plus the shape, mode and size to
    /// replay them with.
    /// </summary>
    public struct OneEraserOperation
    {
        public EraserTool.BrushShape _optionShape;
        public List<Vector3> _dots;
        public EraserTool.OpeartionMode _optionMode;
        public EraserTool.BrushSize _optionSize;
    }



    private bool isShowEraseRect;
    public Color colorShow;

    public EraserTool.BrushSize tempBrushSize;
    private bool isTouchInSide;
    public UIWidget testObj;
    /// <summary>
    /// Scales pointer movement into brush movement. With 0.5, a drag of 100 pixels moves the brush
    /// 50 pixels away from where the press began.
    /// </summary>
    private float erasePoseFactor = 0.5f;


    public static EraserTool GetInstance
    {
        get
        {
            return _eraserTool;
        }
    }
    /// <summary>
    /// The texture's area on screen, given as fractions of screen width and height with y measured
    /// from the top. CheckPoint maps screen points into texture pixels through it.
    /// </summary>
    static Rect _playRect = new Rect();
    private static Rect eraserRect = new Rect();

    public static Rect PlayRect
    {
        set
        {
            _playRect = value;
        }
        get
        {
            return _playRect;
        }
    }
    /// <summary>
    /// Area in screen pixels in which a press or touch may start a stroke.
    /// </summary>
    public static Rect CaptureRect
    {
        set
        {
            eraserRect = value;
            Debug.Log("eraserRect = " + eraserRect);
        }
        get
        {
            return eraserRect;
        }
    }

    public bool IsShowEraseRect
    {
        get
        {
            return isShowEraseRect;
        }
    }


    public Texture2D tex;
    Vector3 centerScreenPos = Vector3.zero;

    /// <summary>
    /// Size of the last texture copied by SetCopyTex or SetDisplayTex.
    /// </summary>
    int mWidth, mHeight;

    /// <summary>
    /// Registers the instance returned by GetInstance, which is null until this runs, and creates
    /// empty stroke records.
    /// </summary>
    void Start()
    {
        _eraserTool = this;
        rootW = (int)(rootH * Screen.width * 1f / Screen.height);
        // mouseMode is only set here. WhenOpeartionModeEarse checks the platform directly to
        // choose its input path.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            mouseMode = true;
        }
        else
        {
            mouseMode = false;
        }

    
        isTranslucent = false;

        _currentOption = new OneEraserOperation();
        _currentOption._dots = new List<Vector3>();
        _optionList = new List<OneEraserOperation>();

        // Must run after the lists are created, because it clears them.
        ResetEraserOptionList();
		
        // isBiggerShow starts false, so this call returns early and leaves the view's enabled
        // state as the scene had it.
        SetBigger(false);
    }
    public void ResetEraserOptionList()
    {
        _optionList.Clear();
        _currentOption._dots.Clear();
        _optionListIndex = -1;

    }
    bool isBiggerShow = false;

    /// <summary>
    /// Enables or disables the bigger view's panel and camera together. A call with the current
    /// value changes nothing.
    /// </summary>
    public void SetBigger(bool show)
    {
        if (isBiggerShow == show)
        {
            return;

        }
        _biggerView.enabled = show;
        _biggerCam.enabled = show;

        isBiggerShow = show;
    }

    public EraserTool.BrushSize _brushSize = EraserTool.BrushSize.Normal;

	// Update is called once per frame
    void Update()
    {
        // None and Move hide the bigger view, and Move also re-enables dragging and scaling. Erase
        // and Recovery share one input path, because the mode is only read when a point is
        // stamped.
        switch (_opeartionMode)
        {
            case OpeartionMode.None:
                {
                    SetBigger(false);
                }

                break;
            case OpeartionMode.Move:
                {
                    WhenOpeartionModeMove();
                    SetBigger(false);
                }
                break;
            case OpeartionMode.Erase:
            case OpeartionMode.Recovery:
                {
                    WhenOpeartionModeEarse();
                }
                break;
        }




        // Outside the editor, the bigger view is hidden once no finger remains or the first touch
        // has ended or been cancelled.
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            if (isBiggerShow)
            {
                if (Input.touchCount == 0)
                {
                    SetBigger(false);
                }
                else
                {
                    if (isBiggerShow && Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
                    {
                        SetBigger(false);
                    }
                }
            }
        }
    }


    public int retureSize = 30;

    //放大编辑坐标点

    List<Vector3> _operationTrack = new List<Vector3>();
    /// <summary>
    /// Recomputed in FixedUpdate as the brush radius in texture pixels times maxStepFactor.
    /// </summary>
    float _maxTrackStep = 10;
    void FixedUpdate()
    {
        // Consumes the pending track. The head point is stamped, then either dropped when the next
        // point is within one step, or moved toward it. A last point left alone is stamped too, so
        // every queued point is stamped at least once.
        int loopRef = 0;

        Vector3 totalPoints = Vector3.zero;
        while (_operationTrack.Count > 1 && loopRef < maxLoopRef)
        {
            ++loopRef;
            if (_operationTrack.Count > 1)
            {

                // Example: a Normal brush on a texture twice rootW wide gives radius 70 and step
                // 210. A next point within 210 units drops the head; a farther one pulls the head
                // 210 * deltaTime units toward it, which is 4.2 units at a 0.02 s step.
                _maxTrackStep = CheckSize(_brushSize) * maxStepFactor;
                Vector3 currentPoint = _operationTrack[0];
                Vector3 nextPoint = _operationTrack[1];
                Vector3 direction = nextPoint - currentPoint;
                float directionMagnitude = direction.magnitude;
                Vector3 normalized = direction.normalized;

				hasEditPhoto=true;
                // Stamps with the current global shape, mode and size, then records the point into
                // the open stroke so undo can replay it.
                CheckPoint(_operationTrack[0], EraserTool._brashShape, this._opeartionMode, _brushSize);
                OptionListAddItem(false, false, _operationTrack[0]);


                if (_maxTrackStep >= directionMagnitude)
                {
                    _operationTrack.RemoveAt(0);
                    if (_operationTrack.Count == 1)
                    {
                        CheckPoint(_operationTrack[0], EraserTool._brashShape, this._opeartionMode, _brushSize);
                        OptionListAddItem(false, false, _operationTrack[0]);
                    }
                }
                else
                {
                    currentPoint += _maxTrackStep * Time.deltaTime * normalized;
                    _operationTrack[0] = currentPoint;
                }
                // Sum of the head positions. It is divided by loopRef below to centre the bigger
                // view on the mean stamped position.
                totalPoints += currentPoint;
                Vector3 lastBrushSizePosition = currentPoint;
                lastBrushSizePosition.z = 0;
                // Moves the brush sprite to the head's screen position through the camera on
                // Bigger's mainUI.
                _brushTarget.transform.position = _biggerCam.GetComponent<Bigger>().mainUI.GetComponent<Camera>().ScreenToWorldPoint(lastBrushSizePosition);
            }
        }
        // Pixels are uploaded once per call, and only when at least one step ran, rather than
        // after each stamp.
        if (loopRef != 0)
        {
            tex.Apply();
            _biggerCam.GetComponent<Bigger>().UpdateBiggerView(totalPoints / loopRef);//缩放一眼校验预览图位置
        }

    }
    public List<Vector3> test = new List<Vector3>();
    /// <summary>
    /// Draws the pending track as half-transparent white lines. y is flipped because GUI
    /// coordinates start at the top while input coordinates start at the bottom.
    /// </summary>
    void OnGUI()
    {
        GUIHelper.BeginGroup(new Rect(0, 0, 10000, 10000));
        for (int i = 0; i < _operationTrack.Count - 1; i++)
        {
            Vector3 from = _operationTrack[i];
            Vector3 end = _operationTrack[i + 1];
            GUIHelper.DrawLine(new Vector2(from.x, Screen.height - from.y), new Vector2(end.x, Screen.height - end.y), new Color(1, 1, 1, 0.5f));
        }
        GUIHelper.EndGroup();
    }

    /// <summary>
    /// Changes only the tint of this object's UITexture; the pixels are left untouched.
    /// </summary>
    public void WhenTranslucentChange(bool on)
    {
        isTranslucent = on;
        if (on)
        {
            GetComponent<UITexture>().color = new Color(1, 1, 1, 0.5f);
        }
        else
        {
            GetComponent<UITexture>().color = Color.white;
            
        }
    }

    /// <summary>
    /// Logs each stored stroke's points, with strokes separated by a row of asterisks.
    /// </summary>
    public void ShowOptionList()
    {
        foreach (var item in _optionList)
        {
            Debug.Log("*******");
            foreach (var d in item._dots)
            {
                Debug.Log("-->" + d);
            }
        }
    }

    Vector3 _lastPosition = Vector3.zero;
    Vector3 _lastAddPosition = Vector3.zero;
    /// <summary>
    /// Move mode hands input to dragging and two-finger scaling. WhenOpeartionModeEarse turns both
    /// off again.
    /// </summary>
    public void WhenOpeartionModeMove()
    {
        
        GetComponent<UIDragObject>().enabled = true;//放大缩小平移功能开启;
        GetComponent<InputCtrl>().EnableTwoFingerScale = true;
    }

    /// <summary>
    /// If addStart is set, the open stroke's dots are cleared first. Then, if addOver is set, a
    /// copy of the open stroke is filed into _optionList; otherwise dot is appended, and the
    /// current shape, mode and size overwrite the stroke's. A press therefore clears the stroke and
    /// records its start point in one call.
    /// </summary>
    public void OptionListAddItem(bool addStart, bool addOver, Vector3 dot)
    {
        if (addStart)
        {
            _currentOption._dots.Clear();
        }
        if (addOver)
        {
            OneEraserOperation one = new OneEraserOperation();

            if (_currentOption._optionShape == BrushShape.Circle)
            {
                one._optionShape = BrushShape.Circle;
            }
            else if (_currentOption._optionShape == BrushShape.Gradual)
            {
                one._optionShape = BrushShape.Gradual;
            }
            else if (_currentOption._optionShape == BrushShape.Square)
            {
                one._optionShape = BrushShape.Square;
            }

            // A stroke recorded in Move or None mode is filed with mode None, and
            // OptionListSubItem replays that as nothing.
            if (_currentOption._optionMode == OpeartionMode.Recovery)
            {
                one._optionMode = OpeartionMode.Recovery;
            }
            else if (_currentOption._optionMode == OpeartionMode.Erase)
            {
                one._optionMode = OpeartionMode.Erase;
            }

            if (_currentOption._optionSize == EraserTool.BrushSize.Laragest)
            {
                one._optionSize = EraserTool.BrushSize.Laragest;
            }
            else if (_currentOption._optionSize == EraserTool.BrushSize.Larage)
            {
                one._optionSize = EraserTool.BrushSize.Larage;
            }
            else if (_currentOption._optionSize == EraserTool.BrushSize.Normal)
            {
                one._optionSize = EraserTool.BrushSize.Normal;
            }
            else if (_currentOption._optionSize == EraserTool.BrushSize.Tiny)
            {
                one._optionSize = EraserTool.BrushSize.Tiny;
            }
            else if (_currentOption._optionSize == EraserTool.BrushSize.Tiniest)
            {
                one._optionSize = EraserTool.BrushSize.Tiniest;
            }

            // A new list is required here. The open stroke's list is cleared on the next press,
            // which would otherwise empty the filed stroke as well.
            one._dots = new List<Vector3>();
            foreach (var item in _currentOption._dots)
            {
                one._dots.Add(item);
            }
            _optionList.Add(one);
            _optionListIndex++;
            Debug.Log("dots count:" + _currentOption._dots.Count);
            Debug.Log("list count:" + _optionList.Count);

        }
        else
        {
            _currentOption._optionShape = _brashShape;
            _currentOption._dots.Add(dot);
            _currentOption._optionMode = _opeartionMode;
            _currentOption._optionSize = _brushSize;
        }

    }


    /// <summary>
    /// Tints the displayed texture with colorShow while the flag is on. IsShowEraseRect reports the
    /// flag.
    /// </summary>
    public void ShowEraseRect(bool isShow)
    {
        if (isShow)
        {
            uiTex.color = colorShow;
        }
        else
        {
            uiTex.color = Color.white;
        }
        isShowEraseRect = isShow;
    }

    /// <summary>
    /// Undo: each point of the newest stroke is stamped with the opposite mode, Erase replayed as
    /// Recovery and Recovery as Erase, and then the stroke is removed. Alpha ends at the fixed
    /// value that the opposite mode writes, whatever it held before the stroke.
    /// </summary>
    public void OptionListSubItem()
    {
        // -1 means there is no stroke to undo.
        if (_optionListIndex <= -1)
        {
            
            return;
        }
        OneEraserOperation one = _optionList[_optionListIndex];
        Debug.Log(one._dots.Count);
        foreach (var item in one._dots)
        {
            Debug.Log(item);
            if (one._optionMode == OpeartionMode.Erase)
            {
                CheckPoint(item, one._optionShape, OpeartionMode.Recovery, one._optionSize);
            }

            if (one._optionMode == OpeartionMode.Recovery)
            {
                CheckPoint(item, one._optionShape, OpeartionMode.Erase, one._optionSize);
            }


        }
        // Uploaded once, after all points are replayed.
        tex.Apply();
        _optionList.RemoveAt(_optionListIndex);
        _optionListIndex--;
    }




   
    /// <summary>
    /// Turns pointer input into queued track points in screen space. A stroke starts only on a
    /// press inside CaptureRect, and each later frame with movement queues one point. Release files
    /// the stroke and clears the track, so FixedUpdate stops stamping.
    /// </summary>
    public void WhenOpeartionModeEarse()
    {
        GetComponent<UIDragObject>().enabled = false;//放大缩小平移功能禁用
        GetComponent<InputCtrl>().EnableTwoFingerScale = false;

        //擦除相关	
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // A press that began outside CaptureRect queues nothing, as on the touch path.
            if (Input.GetMouseButton(0) && isTouchInSide)
            {
                // isFirstMove forces one point on the first held frame even without movement. The
                // held check runs before the press check, so in the press frame isTouchInSide is
                // normally still false and nothing is queued until the next frame.
                if (_lastPosition != Input.mousePosition || isFirstMove)
                {
                    
                    isFirstMove = false;
                    // Offsets accumulate from the press point. For example, a press at (100,100)
                    // followed by a move to (140,100) queues (120,100).
                    _lastAddPosition += (Input.mousePosition - _lastPosition) * erasePoseFactor;
                    _operationTrack.Add(_lastAddPosition);
                    _lastPosition = Input.mousePosition;
                    // A lone first point is doubled, because FixedUpdate only steps while the
                    // track holds at least two points.
                    if (_operationTrack.Count == 1)
                    {
                        _operationTrack.Add(_lastAddPosition);
                    }
                }
                SetBigger(true);
                _biggerCam.GetComponent<Bigger>().UpdateBiggerView(_lastAddPosition);
            }



            if (Input.GetMouseButtonDown(0))
            {
                if (CaptureRect.Contains(Input.mousePosition))
                {
                    // Cleared so that leftover points from an earlier stroke are not stamped.
                    _operationTrack.Clear();
                    Debug.Log("GETMOUSEDOWN");
                    Debug.Log(Input.mousePosition.x + "~~~" + Input.mousePosition.y);
                    SetBigger(true);
                    _lastPosition = Input.mousePosition;
                    _lastAddPosition = Input.mousePosition;
                    isFirstMove = true;
                    isTouchInSide = true;
                    OptionListAddItem(true, false, Input.mousePosition);
                    _biggerCam.GetComponent<Bigger>().UpdateBiggerView(_lastAddPosition);
                }



            }
            // Release clears the track even if the press began outside, but files a stroke only
            // when the press started inside.
            if (Input.GetMouseButtonUp(0))
            {
                _operationTrack.Clear();
                Debug.Log("GETMOUSEUP");
                if (isTouchInSide)
                {
                    OptionListAddItem(false, true, Vector3.zero);
                }
                isTouchInSide = false;

                SetBigger(false);
            }
        }
        else
        {
    
            // Only single-finger input paints. With two or more fingers, nothing below runs and
            // any open stroke stays open.
            if (Input.touchCount == 1)
            {
              
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    // A drag whose touch began outside CaptureRect is ignored.
                    if (!isTouchInSide)
                    {
                        return;
                    }
                    SetBigger(true);
                    Vector2 touchPos = Input.GetTouch(0).position;
                    Vector3 pos = new Vector3(touchPos.x, touchPos.y, 0);
                    if (_lastPosition != pos|| isFirstMove)
                    {
                        isFirstMove = false;
                        _lastAddPosition += (pos - _lastPosition) * erasePoseFactor;
                        _operationTrack.Add(_lastAddPosition);
                        _lastPosition = pos;
                        if (_operationTrack.Count == 1)
                        {
                            _operationTrack.Add(_lastAddPosition);
                        }
                    }
                    _biggerCam.GetComponent<Bigger>().UpdateBiggerView(_lastAddPosition);
                    return;
                }

                // The start point is queued twice right away, so the next FixedUpdate stamps it
                // even before any movement.
                if ( Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if (CaptureRect.Contains(Input.mousePosition))
                    {
                        isTouchInSide = true;
                        SetBigger(true);
                        if (CaptureRect.Contains(Input.mousePosition))
                        {
                            _operationTrack.Clear();
                            Vector2 touchPos = Input.GetTouch(0).position;
                            Vector3 pos = new Vector3(touchPos.x, touchPos.y, 0);
                             _lastPosition = pos;
                            _lastAddPosition = _lastPosition;
                            _operationTrack.Add(_lastAddPosition);
                            if (_operationTrack.Count == 1)
                            {
                                _operationTrack.Add(_lastAddPosition);
                            }
                            isFirstMove = true;
                            OptionListAddItem(true, false, pos);
                        }
                        _biggerCam.GetComponent<Bigger>().UpdateBiggerView(_lastAddPosition);

                    }
                    return;
                }
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    if (isTouchInSide)
                    {
                        OptionListAddItem(false, true, Vector3.zero);
                    }
                    isTouchInSide = false;
                    _operationTrack.Clear();
                    SetBigger(false);
                    return;
                }
                // A cancelled touch ends the stroke the same way as Ended does.
                if (Input.GetTouch(0).phase == TouchPhase.Canceled)
                {
                    if (isTouchInSide)
                    {
                        OptionListAddItem(false, true, Vector3.zero);
                    }
                    isTouchInSide = false;
                    _operationTrack.Clear();
                    SetBigger(false);
                    return;
                }
          
            }


        }
    }

    //检查擦除、恢复的区域
    int CheckSize(BrushSize size)
    {
        // Returns the brush radius in texture pixels and sizes the brush sprite to twice the UI
        // radius. For example, Tiny on a 1500-wide texture with rootW 750 gives (int)(25 * 2) =
        // 50. Any unlisted size returns 0.
        if (size == EraserTool.BrushSize.Laragest)
        {
            _brushTarget.width = 110;
            _brushTarget.height = 110;
            return (int)(55 * (float)tex.width / (float)rootW);
        }
        if (size == EraserTool.BrushSize.Larage)
        {
            _brushTarget.width = 90;
            _brushTarget.height = 90;
            return (int)(45 * (float)tex.width / (float)rootW);

        }
        if (size == EraserTool.BrushSize.Normal)
        {
            _brushTarget.width = 70;
            _brushTarget.height = 70;
            return (int)(35 * (float)tex.width / (float)rootW);

        }
        if (size == EraserTool.BrushSize.Tiny)
        {
            _brushTarget.width = 50;
            _brushTarget.height = 50;
            return (int)(25 * (float)tex.width / (float)rootW);

        }
        if (size == EraserTool.BrushSize.Tiniest)
        {
            _brushTarget.width = 30;
            _brushTarget.height = 30;
            return (int)(15 * (float)tex.width / (float)rootW);

        }

        return 0;
    }

	[HideInInspector]
	private bool isFirstMove =true;

    /// <summary>
    /// Stamps one brush at a screen point into tex and returns whether the point lies inside the
    /// displayed texture. Pixels are written with SetPixel but not uploaded, so callers must call
    /// tex.Apply.
    /// </summary>
    bool CheckPoint(Vector3 pScreenPos, BrushShape shape, OpeartionMode opeartion, BrushSize size)
    {
        pScreenPos.z = 0;
        //根据画刷的大小计算搜索像素范围的大小
        int brushSize = CheckSize(size);


        // Converts the screen point to world space and then to uiTex local space; the result is
        // used only for the bounds test.
        Vector3 point = _uiCamera.ScreenToWorldPoint(pScreenPos);
        Vector3 hitPoint = uiTex.gameObject.transform.InverseTransformPoint(point);//屏幕坐标转换成相对于物体的三维坐标

        hitPoint.z = uiTex.transform.localPosition.z;
        // x and y are the point's position inside PlayRect as fractions, with y flipped because
        // PlayRect.y counts from the top. On a 1000x2000 screen with PlayRect (0, 0.1, 1, 0.8), a
        // point at y 1000 gives 1 - (2000 - 1000 - 200) / 1600 = 0.5.
        float x = ((pScreenPos.x - PlayRect.x * Screen.width) / (PlayRect.width * Screen.width));
        float y = 1 - ((Screen.height - pScreenPos.y - PlayRect.y * Screen.height) / (PlayRect.height * Screen.height));

        //在三维坐标下，判断当前点是否在texture的范围内
        if (uiTex.CalculateBounds().Contains(hitPoint))
        {
           
            //判断有效说明是在画布内 可以
            for (int i = (int)(x * tex.width - brushSize); i < (int)(x * tex.width + brushSize); i++)
            {
                for (int j = (int)(y * tex.height - brushSize); j < (int)(y * tex.height + brushSize); j++)
                {
                    // The loops cover a square of side 2 * brushSize around the centre, with the
                    // upper bound exclusive. Circle and Gradual skip pixels farther than brushSize
                    // from the centre.
                    if (shape != BrushShape.Square && Mathf.Pow(i - x * tex.width, 2) + Mathf.Pow(j - y * tex.height, 2) > Mathf.Pow(brushSize, 2))
                    {
                        continue;

                    }
                    // Pixels outside the texture are skipped, so a brush at the edge is clipped.
                    if (i < 0 || i > tex.width - 1 || j < 0 || j > tex.height - 1)
                    {
                        continue;
                    }
                    Color _color = tex.GetPixel(i, j);

                    // Recovery writes alpha 0 and Erase writes alpha 1; the colour channels are
                    // kept.
                    if (opeartion == OpeartionMode.Recovery)
                    {
                        _color.a = 0;
                    }
                    else if (opeartion == OpeartionMode.Erase)
                    {
                        if (shape == BrushShape.Gradual)
                        {
                            Vector2 brushCenter = new Vector2(x * tex.width, y * tex.height);
                            Vector2 pixelPos = new Vector2(i, j);
                            // Gradual leaves a centre square of half-width brushSize / 4 (integer
                            // division) untouched. Elsewhere it lowers alpha to at most 0.03 per
                            // pixel of distance: a pixel 20 away ends at no more than 0.6, and
                            // pixels from about 34 away keep their alpha.
                            if (Mathf.Abs(i - brushCenter.x) > brushSize / 4 || Mathf.Abs(j - brushCenter.y) > brushSize / 4)
                            {
                                float magnitude = (brushCenter - pixelPos).magnitude;
                                _color.a = Mathf.Min(magnitude * 0.03f, _color.a);
                            }
                        }
                        else
                        {
                            _color.a = 1;
                        }
                    }




                    tex.SetPixel(i, j, _color);
                }

            }
            return true;
        }
        else
        {
            return false;

        }

    }

    public UISprite _brushTarget;


    /// <summary>
    /// Makes _tex the backup t and displays a fresh writable ARGB32 copy of it in tex, so painting
    /// never writes into _tex.
    /// </summary>
    public void ChangeTexture(Texture2D _tex)
    {

        ReleaseTexture();

        t = _tex;
        SetDisplayTex(t);
    }

    public void ResetTexture()
    {
        // The argument is read before ChangeTexture clears the fields, so the texture currently
        // displayed becomes the new backup.
        ChangeTexture((Texture2D)uiTex.mainTexture);
    }
    /// <summary>
    /// Confirm copies the edited pixels into t, so a later cancel returns to this state; cancel
    /// rebuilds tex from t. In both cases translucency is turned off and the undo history is
    /// dropped.
    /// </summary>
    public void EraseComplete(bool isConfirm)
    {
        if (isConfirm)
        {
            SetCopyTex(tex);
           
        }
        else
        {
            SetDisplayTex(t);
        }

		WhenTranslucentChange (false);
		ResetEraserOptionList();
		

    }


    /// <summary>
    /// Sets every pixel's alpha to 0, the value Recovery writes, then uploads and clears
    /// hasEditPhoto. Does nothing before a texture is set.
    /// </summary>
    public void ResetTextureToOriginal()
    {
        if (tex == null)
        {
            return;
        }
        Color[] all = tex.GetPixels();
        for (int i = 0, iMax = all.Length; i < iMax; ++i)
        {
            all[i].a = 0;
        }
        tex.SetPixels(all);
        tex.Apply();
        uiTex.mainTexture = tex;
		hasEditPhoto=false;
    }

    /// <summary>
    /// Replaces t with an ARGB32 copy of _tex without mipmaps. A null argument is logged and
    /// ignored.
    /// </summary>
    void SetCopyTex(Texture2D _tex)
    {
        if (_tex == null)
        {
            Debug.LogError("null");
            return;
        }
        mWidth = _tex.width;
        mHeight = _tex.height;
        t = new Texture2D(mWidth, mHeight, TextureFormat.ARGB32, false);
        Color32[] pixes = _tex.GetPixels32();
        t.SetPixels32(pixes);
        t.Apply();
    }
    /// <summary>
    /// Replaces tex with an ARGB32 copy of _tex without mipmaps and shows it on uiTex. A null
    /// argument is logged and ignored.
    /// </summary>
    void SetDisplayTex(Texture2D _tex)
    {
        Debug.Log("SetDisplayTex");
        if (_tex == null)
        {
            Debug.LogError("null");
            return;
        }
        mWidth = _tex.width;
        mHeight = _tex.height;
        tex = new Texture2D(mWidth, mHeight, TextureFormat.ARGB32, false);
        Color32[] pixes = _tex.GetPixels32();
        tex.SetPixels32(pixes);
        tex.Apply();
        uiTex.mainTexture = tex;


        Debug.Log("SetDisplayTex over");

    }

    /// <summary>
    /// Drops the references to both copies and to the displayed texture, then asks Unity to unload
    /// assets that are no longer referenced.
    /// </summary>
    public void ReleaseTexture()
    {
        t = null;
        uiTex.mainTexture = null;
        tex = null;
        Resources.UnloadUnusedAssets();
    }
}
