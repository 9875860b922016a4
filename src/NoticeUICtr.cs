/*
 * Shows a timed notice: ShowNotice sets the label text, fades the object in over 0.25 s and starts
 * a countdown that Update runs down before fading it out. HideNotice cuts it off at once, and the
 * temporary hide and reset pair only scales the label. The static instance is assigned in Start,
 * so GetInstance is null before then.
 */
using UnityEngine;

public class NoticeUICtr : MonoBehaviour {

	public enum NoticeState{
		On,
		Off
	}

	public NoticeState _noticestate = NoticeState.Off;


	public string noticeStr=string.Empty;



	private static NoticeUICtr _noticectr;

	public static NoticeUICtr GetInstance{
		get{ return _noticectr; }
	}

	public float noticeTime = 0f;

	private bool showStr = false;

	// Use this for initialization
	void Start () {

		_noticectr = this;
		// The OnGUI box is drawn with fully transparent text, so it stays invisible unless this
		// colour changes.
		style.normal.textColor = new Color (1, 1, 1, 0);

	}

	public GUIStyle style;

	void OnGUI(){

	

		GUI.Box (new Rect (0, 0, Screen.width, 100), "noticeStr = " + noticeStr, style);




	}

	// Update is called once per frame
	void Update () {
		if (_noticestate == NoticeState.On) {
			noticeTime -= Time.deltaTime;
			// The fade-out starts once, because the state switches to Off in the same step.
			if (noticeTime < 0) {
				_noticestate = NoticeState.Off;
				TweenAlpha.Begin (this.gameObject, 0.25f, 0f);
			}
		}
	}

	public void ShowNotice(string notice,float time){



		print ("notice: " + notice);
		noticeStr = notice;
		GetComponentInChildren<UILabel> ().text = noticeStr;
		TweenAlpha.Begin (this.gameObject, 0.25f, 1f);
		_noticestate = NoticeState.On;
		noticeTime = time;

	}

	public void HideNotice(){

		// Hides at once without fading, stopping a running fade-in; a time of -1 keeps Update from
		// counting down.
		TweenAlpha.Begin (this.gameObject, 0f, 0f);

		_noticestate = NoticeState.Off;
		noticeTime = -1;
	}

	public void HideNoticeTemporary(){
		GetComponentInChildren<UILabel> ().transform.localScale = Vector3.zero;
	}

	public void ResetNoticeTemporary(){
		GetComponentInChildren<UILabel> ().transform.localScale = Vector3.one;
	}
}
