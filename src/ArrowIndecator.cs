/*
 * Places a UI arrow at the screen's inset edge toward an off-screen target and hides it when the
 * target is visible. UpdateTarget moves and turns the sprite and raises the show/hide callback
 * only on a change. Update loops a fill animation while the arrow is shown.
 */
using UnityEngine;

public class ArrowIndecator : MonoBehaviour {

  public Camera uiCam;

  UISprite spriter;
  float timer;
  Rect screenRect;
  Vector3 center;
  System.Action<bool> showHideEvent;
  bool tempDisplayState;

  void Awake() {
    screenRect = new Rect(0, 0, Screen.width, Screen.height);
    center = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
    uiCam = UICamera.mainCamera;
    spriter = gameObject.GetComponent<UISprite>();
  }

  public void InitShowHideEvent(System.Action<bool> _action) {
    showHideEvent = _action;
  }

  public void Show() {
    spriter.enabled = true;
    timer = 0;
    if (showHideEvent != null) {
      showHideEvent(true);
    }
  }

  public void Hide() {
    spriter.enabled = false;
    if (showHideEvent != null) {
      showHideEvent(false);
    }
  }

  public void UpdateTarget(Vector3 targetCheckPos, Vector3 targetCenterPos) {
    // Points the sprite's right axis away from the target, so its left side faces it.
    spriter.transform.right = -(uiCam.ScreenToWorldPoint(targetCenterPos) - spriter.transform.position);
    if (!screenRect.Contains(targetCheckPos) && !screenRect.Contains(targetCenterPos)) {
      spriter.enabled = true;
      float x1 = 0.01f * Screen.width;
      float x2 = 0.99f * Screen.width;
      float y1 = 0.11f * Screen.height;
      float y2 = 0.99f * Screen.height;

      Vector2 tp = new Vector2(targetCenterPos.x, targetCenterPos.y);
      Vector2 leftPoint;
      Vector2 rightPoint, topPoint, bottomPoint;
      // Each test crosses the target-to-centre segment with one inset edge, and the first hit,
      // checked left, right, top then bottom, places the arrow. On a 1000 by 800 screen, a target
      // at (-200, 400) gives (10, 400).
      bool isLeft = Math3d.segmentsIntr(out leftPoint, tp, new Vector2(center.x, center.y), new Vector2(x1, y1), new Vector2(x1, y2));
      bool isRight = Math3d.segmentsIntr(out rightPoint, tp, new Vector2(center.x, center.y), new Vector2(x2, y1), new Vector2(x2, y2));
      bool isTop = Math3d.segmentsIntr(out topPoint, tp, new Vector2(center.x, center.y), new Vector2(x1, y2), new Vector2(x2, y2));
      bool isBottom = Math3d.segmentsIntr(out bottomPoint, tp, new Vector2(center.x, center.y), new Vector2(x1, y1), new Vector2(x2, y1));
      if (isLeft) {
        this.point = leftPoint;
      } else if (isRight) {
        this.point = rightPoint;
      } else if (isTop) {
        this.point = topPoint;
      } else if (isBottom) {
        this.point = bottomPoint;
      }

      spriter.transform.position = uiCam.ScreenToWorldPoint(this.point);
    } else { spriter.enabled = false; }

    if (spriter.enabled != tempDisplayState) {
      if (spriter.enabled) {
        Show();
      } else {
        Hide();
      }
    }
    tempDisplayState = spriter.enabled;
  }

  void Update() {
    if (spriter.enabled) {
      // The timer rises 4 per second and wraps after 3, so the fill grows over 0.25 s, stays full
      // until 0.75 s, then restarts.
      timer += Time.deltaTime * 4;
      if (timer > 3) { timer = 0; }
      spriter.fillAmount = Mathf.Clamp01(timer);
    }
  }

  Vector2 point;

}
