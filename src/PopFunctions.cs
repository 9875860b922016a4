/*
 * Shows a popup by enabling its child sprites and label, fading it in, and fading it out after a
 * delay. OnInit restarts the cycle and cancels any pending fade-out, so repeated calls extend how
 * long it stays up. OnFinish fades out at once. Fading out only lowers alpha and leaves the
 * sprites enabled.
 */
using UnityEngine;

public class PopFunctions : MonoBehaviour {
	bool isIn;
	//用于更改 pop 的显示状态
	public void SpriteShowHide(bool isShow){
		isShow = isShow;
		UISprite[] childSprites = this.gameObject.GetComponentsInChildren<UISprite> ();
		UILabel childLabel = this.gameObject.GetComponentInChildren<UILabel> ();
		foreach (UISprite item in childSprites) {
			item.enabled = isShow;
		}
		// Requires a UILabel on this object or a child; GetComponentInChildren returns the first
		// one it finds.
		childLabel.enabled = isShow;
	}

	float tweenTime = 0.5f;
	float outTime = 2.5f;
	bool isShow = true;

	public void OnInit(){

		SpriteShowHide (true);

		if (this.IsInvoking ("EsayOut")) {
			this.CancelInvoke ("EsayOut");
		} 

		isIn = true;

		EsayIn ();

		// With tweenTime 0.5 and outTime 2.5, the popup reaches full alpha after 0.5 s and starts
		// a 0.25 s fade-out 2.5 s after this call.
		this.Invoke ("EsayOut", outTime);
		
	}

	public void OnInit(string text){
		UILabel tempLabel = this.gameObject.GetComponentInChildren<UILabel> ();
		tempLabel.text = text;
		OnInit ();
	}

	public void OnInit(string text, float delayTime){
		UILabel tempLabel = this.gameObject.GetComponentInChildren<UILabel> ();
		tempLabel.text = text;
		// The label text is set now, but Invoke runs the parameterless OnInit only after delayTime
		// seconds.
		this.Invoke ("OnInit", delayTime);
	}

	public void OnFinish(){

		if (this.IsInvoking ("EsayOut")) {
			this.CancelInvoke ("EsayOut");
		} 

		isIn = false;

		EsayOut ();
	}
	
	void EsayIn(){
		// Alpha is reset to 0 first, so the tween always starts from invisible even if the popup
		// was partly shown.
		this.GetComponent<UIWidget> ().alpha = 0;

		TweenAlpha.Begin (this.gameObject, tweenTime, 1);

	}

	void EsayOut(){
		TweenAlpha.Begin (this.gameObject, tweenTime * 0.5f, 0);
	}

	void Start () {
	}

	void FixedUpdate(){
	}
}
