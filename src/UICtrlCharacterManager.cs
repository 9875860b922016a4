/*
 * Shows four corner buttons around the currently selected character bounds and lets the
 * bottom-right one rotate the character by dragging. Awake publishes the instance. Start hides the
 * buttons, routes every click to PlantformInteractions and subscribes to btns[3]'s drag events.
 * Each FixedUpdate places the buttons over CharacterBounds.currentBound's corners and keeps their
 * visibility in step with that bound's IsShow, hiding them when there is no bound.
 */
using UnityEngine;

public class UICtrlCharacterManager : MonoBehaviour
{
    private static UICtrlCharacterManager _instance;

    public Camera uiCam;
    /// <summary>
    /// Start and FixedUpdate index entries 0 to 3, so at least four widgets are required.
    /// </summary>
    public UIWidget[] btns; // 0 -> posLeftTop , 1 -> posRightTop, 2 -> posLeftBottom, 3 -> PosRightBottom
    private bool IsDragging;
    private bool isShowingBtns;

    public static UICtrlCharacterManager GetInstance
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

    // Use this for initialization
    void Start()
    {
        ShowHideBtns(false);
        foreach (UIWidget item in btns)
        {
            UIEventListener.Get(item.gameObject).onClick = WhenBtnOnClicked;
        }
        UICtrlBtn currentBtn = UICtrlBtn.GetUICtrlBtn(btns[3].gameObject);
        currentBtn.Init(uiCam);
        currentBtn.OnDragBtnStart += HandleOnDragBtnStart;
        currentBtn.OnDragBtnMove += HandleOnDragBtnMove;
        currentBtn.OnDragBtnEnd += HandleOnDragBtnEnd;
    }

    void HandleOnDragBtnEnd()
    {
        IsDragging = false;
    }

    void HandleOnDragBtnMove(Vector3 delta, float speed)
    {
        if (IsDragging)
        {
            EvenTouch_new.GetInstance.RotateXYOptionObject(delta, speed);
        }
    }

    /// <summary>
    /// A drag that begins while the buttons are hidden is ignored, leaving IsDragging false so move
    /// events do nothing; otherwise it switches the bound to sphere rotation if it is not already
    /// in that mode.
    /// </summary>
    void HandleOnDragBtnStart()
    {
        if (!isShowingBtns)
        {
            return;
        }
        CharacterBounds.currentBound.ReleaseEffect();
        EvenTouch_new.GetInstance.IsOneFingerTouchedAbound = false;
        IsDragging = true;
        if (CharacterBounds.currentBound.CurrentControlState != BoundsRotateControlMode.SphereRoRotate)
        {
            Debug.Log("*********HandleOnDragBtnStart set sphere");
            CharacterBounds.currentBound.ShowBounds(BoundsRotateControlMode.SphereRoRotate);
        }
    }

    public void WhenBtnOnClicked(GameObject btn)
    {
        PlantformInteractions.GetInstance.WhenCharacterCtrlBtnOnClicked(btn);
    }

    void FixedUpdate()
    {
        if (CharacterBounds.currentBound != null)
        {
            if (isShowingBtns)
            {
                // Each corner is moved into the UI camera's local space and its depth dropped.
                // Positions update only while showing, so on the tick the buttons become visible
                // they keep their old positions until the next tick.
                Vector3 tpoint = uiCam.transform.InverseTransformPoint(CharacterBounds.currentBound.posLeftTop);
                btns[0].transform.localPosition = new Vector3(tpoint.x, tpoint.y, 0);
                tpoint = uiCam.transform.InverseTransformPoint(CharacterBounds.currentBound.posRightTop);
                btns[1].transform.localPosition = new Vector3(tpoint.x, tpoint.y, 0);
                tpoint = uiCam.transform.InverseTransformPoint(CharacterBounds.currentBound.posLeftBottom);
                btns[2].transform.localPosition = new Vector3(tpoint.x, tpoint.y, 0);
                tpoint = uiCam.transform.InverseTransformPoint(CharacterBounds.currentBound.PosRightBottom);
                btns[3].transform.localPosition = new Vector3(tpoint.x, tpoint.y, 0);
            }
            
            if (isShowingBtns && !CharacterBounds.currentBound.IsShow)
            {
                ShowHideBtns(false);
            }
            if (!isShowingBtns && CharacterBounds.currentBound.IsShow)
            {
                ShowHideBtns(true);
            }
        }
        else if (isShowingBtns)
        {
            ShowHideBtns(false);
        }
    }

    public void ShowHideBtns(bool isShow)
    {
        foreach (UIWidget item in btns)
        {
            item.enabled = isShow;
        }
        isShowingBtns = isShow;
    }

    /// <summary>
    /// Unlike ShowHideBtns, this toggles whole GameObjects and leaves isShowingBtns unchanged.
    /// </summary>
    public void ActiveBtns(bool isActive)
    {
        foreach (UIWidget item in btns)
        {
            item.gameObject.SetActive(isActive);
        }
        Debug.Log("ActiveBtns======" + isActive);
    }
}
