/*
 * Forwards the photo-erase screen's commands to the EraserTool singleton and keeps the erase
 * rectangle out of screen captures. Awake publishes this component through GetInstance, so callers
 * need it awake first. While enabled it listens to CaptureScreen. The hide event records whether
 * the rectangle was showing and hides it, and the show event brings it back only if it was
 * showing, so the two events are expected in that order. Most public methods set EraserTool's
 * mode, brush or textures directly.
 */
using UnityEngine;

public class EditPhotoController : MonoBehaviour
{
    private static EditPhotoController _instance;

    private bool lastShowEraseRectState;

    public bool hasEditPhoto { get { return EraserTool.GetInstance.hasEditPhoto; } }

    private bool isTrans;

    public EraserTool.BrushSize _size;
    public EraserTool.OpeartionMode _mode;

    private bool isPause;

    GameObject transparentContainer;

    public static EditPhotoController GetInstance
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
    }

    void OnEnable()
    {
        CaptureScreen.CaptureHide += HandleCaptureHide;
        CaptureScreen.CaptureShow += HandleCaptureShow;
    }

    void OnDisable()
    {
        CaptureScreen.CaptureHide -= HandleCaptureHide;
        CaptureScreen.CaptureShow -= HandleCaptureShow;
    }

    void HandleCaptureHide()
    {
        lastShowEraseRectState = EraserTool.GetInstance.IsShowEraseRect;
        if (EraserTool.GetInstance.IsShowEraseRect)
        {
            EraserTool.GetInstance.ShowEraseRect(false);
        }
    }

    void HandleCaptureShow()
    {
        if (lastShowEraseRectState)
        {
            EraserTool.GetInstance.ShowEraseRect(true);
        }
    }


    void Update()
    {
    }



    public void EraseToolInitRect(Rect _playRect, Rect _captureRect)
    {
        EraserTool.PlayRect = _playRect;
        EraserTool.CaptureRect = _captureRect;
    }

    /// <summary>
    /// A null texture is logged and skipped; any other texture is cast to Texture2D, which throws
    /// if it is a different kind, and then reset to its original content.
    /// </summary>
    public void EraseToolInitEditTex(Texture tex)
    {
        if (tex == null)
        {
            Debug.LogError(" CCameraController.GetInstance.PhotoEditBottom.mainTexture is null");
            return;
        }
        EraserTool.GetInstance.ChangeTexture((Texture2D) tex);
        EraserTool.GetInstance.ResetTextureToOriginal();
    }

    public void EraseToolReleaseEditTex()
    {
        EraserTool.GetInstance.ReleaseTexture();
        // Forces a garbage collection right after releasing the texture so its memory is reclaimed
        // immediately rather than at a later collection.
        System.GC.Collect();
    }

    public void EraseToolOpacity(bool isOpen)
    {
        TransparentMask(isOpen);
    }

    public void EraseToolUndo()
    {
        EraserTool.GetInstance.OptionListSubItem();
    }

    public void EraseToolSetBrushSizeAndOptionMode(EraserTool.OpeartionMode _mode, EraserTool.BrushSize size)
    {
        EraserTool.GetInstance._opeartionMode = _mode;
        EraserTool.GetInstance._brushSize = size;
    }

    public void EraseToolCloseFunction(bool isConfirm)
    {
        if (isConfirm)
        {
            Debug.Log("confirm");
        }
        else
        {
            Debug.Log("cancel");
        }
        // The mode is cleared only after EraseComplete has received the confirm flag.
        EraserTool.GetInstance.EraseComplete(isConfirm);
        EraserTool.GetInstance._opeartionMode = EraserTool.OpeartionMode.None;
    }

    public void OpenEraseFunction()
    {
        EraserTool.GetInstance._opeartionMode = EraserTool.OpeartionMode.Erase;
    }

    public void PauseEraseFunction()
    {
        EraserTool.GetInstance._opeartionMode = EraserTool.OpeartionMode.None;
    }

    public void ShowEraseRect(bool isShow)
    {
        EraserTool.GetInstance.ShowEraseRect(isShow);
    }

    GameObject PhotoContainerTransformFront
    {
        get
        {
            // When the cached field is null, each access searches the scene by name, so
            // TransparentMask may run that search twice.
            return transparentContainer != null ? transparentContainer : GameObject.Find("PhotoContainerTransformFront");
        }
    }

    public void TransparentMask(bool isShow)
    {
        if (PhotoContainerTransformFront)
        {
            PhotoContainerTransformFront.GetComponent<UIWidget>().enabled = isShow;
        }
        else
        {
            Debug.LogError("PhotoContainerTransformFront is null");
        }
    }

}
