/*
 * Keeps a magnifier view out from under the user's finger while erasing, and makes this object
 * follow a screen position. UpdateBiggerView does nothing unless StateCtr reports the Erase state.
 * Otherwise it converts the position to world space through the UI camera and stores it in
 * targetPos. If the pointer is near one anchor, it tweens biggerObj to the other anchor. It then
 * eases this transform toward targetPos. WhenZoomViewDrag is a separate drag callback that snaps
 * biggerObj to one of the two anchors.
 */
using UnityEngine;

public class Bigger : MonoBehaviour
{
    public Transform biggerObj;//放大镜
    public Transform left;//左边的点
    public Transform right;//右边的点
    public UICamera mainUI;
    private bool isChangePose = true;//是否切换位置点
    private Vector3 targetPos = Vector3.zero;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// When state is true, tweens biggerObj over 0.25 seconds to whichever anchor is farther from
    /// this object's local position; on a tie the right anchor is chosen.
    /// </summary>
    public void WhenZoomViewDrag(GameObject obj, bool state)
    {
        if (!state)
        {
            return;
        }
        float tempLeftDis = Vector3.Distance(transform.localPosition, left.localPosition);
        float tempRightDis = Vector3.Distance(transform.localPosition, right.localPosition);
        if (tempLeftDis > tempRightDis)
        {
            TweenPosition.Begin(biggerObj.gameObject, 0.25f, left.localPosition);
        }
        else
        {
            TweenPosition.Begin(biggerObj.gameObject, 0.25f, right.localPosition);
        }
    }

    private void ChangeZoomViewPos()
    {
    }

    public void UpdateBiggerView(Vector3 pos)
    {
        if (StateCtr.GetInstance._state != StateCtr.State.Erase)
        {
            return;
        }
        // Outside the macOS editor the position is refreshed only while a touch is down; with no
        // touch, targetPos keeps its last value and the easing below still runs.
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            if (Input.touchCount > 0)
            {
                Vector3 temppos = pos;
                temppos.z = 0;
                targetPos = mainUI.GetComponent<Camera>().ScreenToWorldPoint(temppos);
                if (isChangePose)
                {
                    Vector3 mousPos = mainUI.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
                    mousPos = mainUI.transform.InverseTransformPoint(mousPos);
                    mousPos.z = 0;
                    Bounds lbound = left.GetComponent<UIWidget>().CalculateBounds(mainUI.transform);
                    float dis = Vector3.Distance(mousPos, lbound.center);
                    if (dis < 128)
                    {
                        TweenPosition.Begin(biggerObj.gameObject, 0.25f, right.localPosition);
                    }
                    // If the pointer is within 128 units of both anchor centers, both tweens are
                    // started and the one toward left is issued last.
                    Bounds rBound = right.GetComponent<UIWidget>().CalculateBounds(mainUI.transform);
                    dis = Vector3.Distance(mousPos, rBound.center);
                    if (dis < 128)
                    {
                        TweenPosition.Begin(biggerObj.gameObject, 0.25f, left.localPosition);
                    }
                }
            }
        }
        else
        {
            Vector3 temppos = pos;
            temppos.z = 0;

            targetPos = mainUI.GetComponent<Camera>().ScreenToWorldPoint(temppos);
            if (isChangePose)
            {
                Vector3 mousPos = mainUI.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
                mousPos = mainUI.transform.InverseTransformPoint(mousPos);
                mousPos.z = 0;
                Bounds lbound = left.GetComponent<UIWidget>().CalculateBounds(mainUI.transform);
                float dis = Vector3.Distance(mousPos, lbound.center);
                if (dis < 128)
                {
                    TweenPosition.Begin(biggerObj.gameObject, 0.25f, right.localPosition);
                }
                Bounds rBound = right.GetComponent<UIWidget>().CalculateBounds(mainUI.transform);
                dis = Vector3.Distance(mousPos, rBound.center);
                if (dis < 128)
                {
                    TweenPosition.Begin(biggerObj.gameObject, 0.25f, left.localPosition);
                }
            }
        }

        if (Vector3.Distance(targetPos, transform.position) > 0.001f)
        {
            // With a deltaTime of 0.02 the factor is 0.1, so each call closes a tenth of the
            // remaining gap; the 0.001 check stops the easing once the target is effectively
            // reached.
            transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * 5);
        }
    }

}
