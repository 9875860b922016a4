/*
 * Flashes an object's material colour and lets its brightness be scaled. OnEnable calls OnInit
 * while any handle is missing; it takes the renderer's material, records its colour and keeps that
 * material for editing. ShowEffect ping-pongs a colour tween towards white, then schedules
 * DeleteEffect to remove the tween and restore the recorded colour. ChangeColorIntensity always
 * scales the recorded colour, so repeated calls don't compound.
 */
using UnityEngine;

public class ActiveEffect : MonoBehaviour {

	// Declare private handles for the temporary materials we create:
	private Material newMaterial;
	private Material oldMaterial;
	private Renderer targetRenderer;
	private float spaceTime =0.2f;//single loop time
	private int loopTimes=3;
	private Color oldColer = new Color();

	private void OnInit ()
	{
		Debug.Log("ActiveEffect on init");
		targetRenderer = GetComponent<Renderer> ();
		if (targetRenderer) {
			oldMaterial = targetRenderer.material;
			if (newMaterial == null) {
				newMaterial = oldMaterial;			
			}
			oldColer.r = newMaterial.color.r;
			oldColer.g = newMaterial.color.g;
			oldColer.b = newMaterial.color.b;
			oldColer.a = newMaterial.color.a;
			targetRenderer.material = newMaterial;
		} else {
			Debug.LogError("Destroy(this);");
			//this components can't find renders that need change;
			Destroy(this);
		}
	}
	private void OnEnable()
	{
		if (newMaterial == null || oldMaterial == null || targetRenderer ==null) {
			OnInit ();		
		}
	}
	void OnDestroy ()
	{
	
		Debug.Log ("ActiveEffect was deleted");
		if (newMaterial) {
			Destroy (newMaterial);
		}
	}

	public void ShowEffect(){

		if (newMaterial) {			
			Debug.Log ("----------------ShowEffect");
			targetRenderer.material = newMaterial;
			TweenColor getTweenColor = targetRenderer.GetComponent<TweenColor> ();//因为可能有人会和TWin的时间冲突，所以这里采用的是动态自动添加，自动删除
			//防止有人用自己用TWEEN插件也要使用改变颜色的效果
			if (getTweenColor ) {
				// Destroy is deferred to the end of the frame, so immediate removal keeps the
				// Begin and GetComponent calls below from finding the old tween.
				DestroyImmediate(getTweenColor);
			}
			getTweenColor = TweenColor.Begin (targetRenderer.gameObject, spaceTime, Color.white);
			getTweenColor  = targetRenderer.gameObject.GetComponent<TweenColor> ();
			getTweenColor.style = UITweener.Style.PingPong;	
			// With spaceTime 0.2 and loopTimes 3, the cleanup runs after 0.2 × 3 × 2 = 1.2
			// seconds.
			Invoke ("DeleteEffect", spaceTime*loopTimes*2.0f);
		}	
	}
	public void DeleteEffect(){
		TweenColor  getTweenColor = targetRenderer.gameObject.GetComponent<TweenColor>();	
		if (getTweenColor) {
			Destroy(getTweenColor);
		}
		if (oldMaterial) {			
			// Restores the colour captured at init after the tween stops.
			newMaterial.color = oldColer;
		}
	}
	public void ChangeColorIntensity(float _intensity){
		if (CCharacter.CurrentControlled != null) {
			_intensity *= CCharacter.CurrentControlled.ColorIntensityStrength;
		} else {
			// For example, with no controlled character an _intensity of 0.5 becomes 1.5, so a
			// recorded red of 0.4 turns 0.6 while alpha is kept.
			_intensity *=3;
		}
		float r = oldColer.r * _intensity;
		float g = oldColer.g * _intensity;
		float b = oldColer.b * _intensity;
		float a = oldColer.a;
		newMaterial.color = new Color (r, g, b, a);
	}
}
