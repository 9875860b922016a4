/*
 * Scrolls a horizontal scroll view so that a clicked item ends up inside a visible band with
 * margins. OnClickItem finds the component above the item and calls SetMove. SetMove lazily looks
 * up the UI camera and view rect, reads the first and last grid cells, and maps the view's left
 * and right edges into this transform's local space. It then shrinks that band inward and springs
 * the panel only when the item lies outside it.
 */
using UnityEngine;

public class ScrollViewClickAdjust : MonoBehaviour {

    public float cellWidth = 158;        // 160 - 2
    public float cellWidthFromBoundary = 0.7f;

    public float offset_Left_cellWidthFromBoundary;

    public float offset_Right_cellWidthFromBoundary;

    public Camera relativeCamera;

    public Transform scrollViewFather;

    private Vector3 targetPos_Left;
    private Vector3 targetPos_Right;
    public Vector3 FirstLocalPos;
    public Vector3 LastLocalPos;

    private Rect rect;

    private bool hasInit;
    
    // Use this for initialization
    void Start () {
    }

    /// <summary>
    /// Searches the item and its ancestors, so clicks on items that have no ScrollViewClickAdjust
    /// above them do nothing.
    /// </summary>
    public static void OnClickItem(Transform _clickedItem){
        ScrollViewClickAdjust scrollView = _clickedItem.GetComponentInParent<ScrollViewClickAdjust>();
        if(scrollView != null){
            scrollView.SetMove(_clickedItem);
        }
    }

    /// <summary>
    /// Requires a scene object named "uiCamera"; the rect is in pixels and is later divided by
    /// Screen.width to get viewport x.
    /// </summary>
    private void OnInit () {
        scrollViewFather = this.transform;
        relativeCamera = GameObject.Find("uiCamera").GetComponent<Camera>();
        rect = CaptureScreen.CaculateCameraViewRect();
    }

    // 找到横向滚动视图在第一个和最后一个可触碰的父节点的位置的localPosition
    private void FindBothEndPosition(){
        // Expects the first child of this transform to be the grid holding the cells; the two end
        // positions let SetMove recognise the first and last cells by their x.
        if(scrollViewFather.childCount > 0 && scrollViewFather.GetChild(0).childCount>0){
            Transform gridObj = scrollViewFather.GetChild(0);
            // 获得端点位置
            FirstLocalPos = gridObj.GetChild(0).localPosition;
            LastLocalPos = gridObj.GetChild(gridObj.childCount-1).localPosition;
            Debug.Log(" gridObj.GetChild(0) = "+gridObj.GetChild(0).name);
            Debug.Log(" gridObj.GetChild(gridObj.childCount-1) = "+gridObj.GetChild(gridObj.childCount-1).name);
        }else{Debug.LogError("scrollViewFather.childCount=0 || scrollViewFather.GetChild(0).childCount=0");}
    }

    /// <summary>
    /// Updates the target position.
    /// </summary>
    /// <param name="_offset">Offset.</param>
    private void UpdateTargetPos(float _offset){
        Vector3 panelViewportPos = this.relativeCamera.WorldToViewportPoint(scrollViewFather.position);
        targetPos_Left = new Vector3( rect.x / Screen.width, panelViewportPos.y, panelViewportPos.z );
        targetPos_Left = relativeCamera.ViewportToWorldPoint(targetPos_Left);
        targetPos_Left = scrollViewFather.InverseTransformPoint( targetPos_Left );
        // Each limit is pulled in from its edge by the offset plus a per-side extra; e.g. with the
        // defaults and a middle cell, the left limit moves right by 0.7 × 158 = 110.6 plus
        // offset_Left_cellWidthFromBoundary × 158.
        targetPos_Left.x = targetPos_Left.x + _offset + offset_Left_cellWidthFromBoundary * cellWidth;

        targetPos_Right = new Vector3( (rect.x+rect.width) / Screen.width, panelViewportPos.y, panelViewportPos.z );
        targetPos_Right = relativeCamera.ViewportToWorldPoint(targetPos_Right);
        targetPos_Right = scrollViewFather.InverseTransformPoint( targetPos_Right );
        targetPos_Right.x = targetPos_Right.x - _offset - offset_Right_cellWidthFromBoundary * cellWidth;
    }


    // 设置使得被点击的tigger 在视觉中心区域内可以被点击到
    public void SetMove(Transform _clickedItem){
        if(hasInit == false){
            OnInit();
            hasInit = true;
        }
        FindBothEndPosition();
        // An exact x match picks out the end cells, which get half a cell of margin (79 at width
        // 158) instead of cellWidthFromBoundary cells.
        if(_clickedItem.localPosition.x == FirstLocalPos.x  || _clickedItem.localPosition.x == LastLocalPos.x){
            UpdateTargetPos(0.5f * cellWidth);
        }else{
            UpdateTargetPos(cellWidthFromBoundary * cellWidth);
        }
        if(_clickedItem.localPosition.x <= targetPos_Right.x
            && _clickedItem.localPosition.x >= targetPos_Left.x)
        {
            return;
        }
        // Shifting the panel by the gap between the limit and the item lands the item exactly on
        // the nearer limit, with SpringPanel easing at strength 8.
        if(_clickedItem.localPosition.x > targetPos_Right.x){
            Vector3 deltaPos = targetPos_Right - _clickedItem.localPosition;
            SpringPanel.Begin(scrollViewFather.gameObject, scrollViewFather.localPosition+deltaPos, 8f);
        }else if(_clickedItem.localPosition.x < targetPos_Left.x){
            Vector3 deltaPos = targetPos_Left - _clickedItem.localPosition;
            SpringPanel.Begin(scrollViewFather.gameObject, scrollViewFather.localPosition+deltaPos, 8f);
            Debug.Log("deltaPos = "+deltaPos);
        }
    }


	// Update is called once per frame
	void Update () {
	}
}
