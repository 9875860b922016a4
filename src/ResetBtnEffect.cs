/*
 * Reveals a button after a delay once shown, then loops two circles that appear in turn, and hides
 * everything when told to. ShowHideEvent starts or cancels the delay, and Update runs the delay,
 * the circle loop and its restart every 0.75 s.
 */
using UnityEngine;

public class ResetBtnEffect : MonoBehaviour {

  private UISprite selfBtn;
  public UISprite circle1;
  public UISprite circle2;
  private float timeAccumulate;
  float timer;
  float timeAll = 3;
  float speed = 4;

  void Start() {
    selfBtn = gameObject.GetComponent<UISprite>();
    selfBtn.enabled = false;
    circle1.enabled = false;
    circle2.enabled = false;
  }

  void StartEffect() {
    timeAccumulate = 0;
    circle1.enabled = false;
    circle2.enabled = false;
  }

  void Update() {
    // start delay for show
    if (timer > 0) {
      // Since ShowHideEvent sets timer to 6 and speed is 4, the delay lasts 1.5 s; Hide sets -1,
      // so no show stays pending.
      timer -= Time.deltaTime * speed;
      // start show effect
      if (timer < 0) {
        selfBtn.enabled = true;
        StartEffect();
      }
    }

    if (selfBtn.enabled == false) {
      circle1.enabled = false;
      circle2.enabled = false;
      return;
    }

    timeAccumulate += Time.deltaTime * speed;
    if (timeAccumulate > 0.3f * speed && circle1.enabled == false) {
      circle1.enabled = true;
    }
    if (timeAccumulate > 0.6f * speed && circle2.enabled == false) {
      circle2.enabled = true;
    }
    if (timeAccumulate > timeAll) {
      StartEffect();
    }
  }

  public void ShowHideEvent(bool isShow) {
    if(isShow) {
      timer = timeAll * 2;
    }else {
      timer = -1;
      selfBtn.enabled = false;
    }
  }

}
