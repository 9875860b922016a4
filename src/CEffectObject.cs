/*
 * Drives a single selection marker that hovers above a followed object. SelectEffectInit attaches
 * the marker and moves it onto the jiantou layer. FixedUpdate then repositions it above the
 * target's collider on every physics step, and SelectEffectTurnOff detaches and hides it. Around
 * screen capture it hides on CaptureHide and reappears on CaptureShow only if it was the one that
 * hid. Awake publishes the instance and starts hidden.
 */
using UnityEngine;

public class CEffectObject : MonoBehaviour
{

    private static CEffectObject s_effectObj;
    public GameObject followObj;
    /// <summary>
    /// When true, FixedUpdate keeps moving the marker onto the followed object.
    /// </summary>
    private bool isFollow;
    /// <summary>
    /// Records that the capture handler hid the marker, so CaptureShow restores only what it hid
    /// and leaves a deliberately hidden marker alone.
    /// </summary>
    private bool hasHide;
    public bool isRendering = true;

    public static CEffectObject GetInstance
    {
        get { return s_effectObj; }
    }

    private void OnEnable()
    {
        CaptureScreen.CaptureHide += HandleCaptureHide;
        CaptureScreen.CaptureShow += HandleCaptureShow;
    }

    private void OnDisable()
    {
        CaptureScreen.CaptureHide -= HandleCaptureHide;
        CaptureScreen.CaptureShow -= HandleCaptureShow;
    }

    private void HandleCaptureShow()
    {
        if (hasHide)
        {
            ShowHideFollowObj(true);
            hasHide = false;
        }
    }

    private void HandleCaptureHide()
    {
        if (isRendering)
        {
            ShowHideFollowObj(false);
            hasHide = true;
        }
    }

    public void SelectEffectInit(GameObject _followObj)
    {
        Debug.Log("SelectEffectInit");
        if(_followObj == null)
        {
            return;
        }
        
        ShowHideFollowObj(true);
        followObj = _followObj;
        isFollow = true;
        SetObjectLayer("jiantou");
    }
    void SelectEffectUpdate()
    {
        // A destroyed or cleared target, or one without a Collider, turns the effect off instead
        // of leaving the marker stranded.
        if (followObj == null)
        {
            SelectEffectTurnOff();
            return;
        }
        Collider col = followObj.GetComponent<Collider>();

        if(col)
        {
            Vector3 targetCenter = col.bounds.center;

            Vector3 upDirection = Camera.main.transform.TransformDirection(Vector3.up);

            // Offsets the marker along the camera's up direction by the length of the bounds'
            // extents vector, which is half the box diagonal. For example, extents of (1,2,2)
            // place it 3 units above the centre.
            transform.position = targetCenter + upDirection * col.bounds.extents.magnitude;
            // Aims the marker's up axis away from the target centre, so it points at the object
            // from above.
            transform.up = transform.position - targetCenter;
            
        }
        else
        {
            SelectEffectTurnOff();
            return;
        }
            
    }

    public void SelectEffectTurnOff()
    {
        Debug.Log("SelectEffectTurnOff");
        isFollow = false;
        followObj = null;
        hasHide = false;

        ShowHideFollowObj(false);
    }

    public void ShowHideFollowObj(bool isShow)
    {
        // Toggles every child renderer rather than the GameObject, so this component keeps running
        // while hidden.
        Renderer[] rList = gameObject.GetComponentsInChildren<Renderer>();
        foreach(Renderer r in rList)
        {
            r.enabled = isShow;
        }
        isRendering = isShow;
    }

    void SetObjectLayer(string layerName)
    {
        int layerIndex = LayerMask.NameToLayer(layerName);
        SetObjectLayer(layerIndex);
    }

    void SetObjectLayer(int layerIndex)
    {
        Transform[] childTsList = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform childCT in childTsList)
        {
            childCT.gameObject.layer = layerIndex;
        }
    }

    private void Awake()
    {
        s_effectObj = this;
        SelectEffectTurnOff();
    }

    void FixedUpdate()
    {
        if (isFollow)
        {
            SelectEffectUpdate();
        }
    }
}
