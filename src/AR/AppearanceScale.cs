/*
 * Scales a target uniformly from ScaleFrom to TargetScale with a tweened, late-accelerating curve.
 * The AppearanceStrategy callbacks fire on start, each frame and on completion. Update detects
 * completion by comparing the current scale with the target.
 */
using UnityEngine;
namespace AR{
	public class AppearanceScale : AppearanceStrategy {
		
		public static AppearanceScale GetAppearance(GameObject target , float time , float scaleFrom  ,float scaleTo)
		{
			AppearanceScale tmp = target.GetComponent<AppearanceScale>();
			if(tmp == null){
				tmp = target.AddComponent<AppearanceScale>();
			}
			tmp.mTarget = target.transform;
			tmp.mTime = time;
			tmp.ScaleFrom = scaleFrom;
			tmp.TargetScale = scaleTo;
			
			return tmp;
		}
		
		public float mTime;
		public Transform mTarget;
		
		public float ScaleFrom{get ;set;}
		public float TargetScale {get ; set;}
		
		bool IsChanging = false;
		
		public override void Appearance (object param)
		{
			base.Appearance (param);
			
			mTarget.localScale = Vector3.one * ScaleFrom;
			TweenScale tp = TweenScale.Begin(mTarget.gameObject ,mTime ,Vector3.one * TargetScale);
			tp.animationCurve = new AnimationCurve(new Keyframe(0 , 0 ,0f ,0f) , new Keyframe(0.9105167f , 0.6926682f , 2.436584f ,2.436584f) , new Keyframe(1 , 1 , 4.464183f , 4.464183f));
			
			IsChanging = true;
		}
		
		public override void Changing (object param)
		{
			base.Changing (param);
			Debug.Log("scale changing");
		}
		
		public override void Finished(object param)
		{
			
			Debug.Log(mTarget.name + "---" + this.GetType().ToString() + "finished");
			
			IsChanging = false;
			
			// Setting the final scale directly leaves the target at exactly TargetScale, whatever
			// the tween left.
			mTarget.localScale = Vector3.one * TargetScale;
			
			base.Finished(param);
		}
		
		void Update()
		{
			if(IsChanging){
				// Unity's Vector3 equality is approximate, so this matches once the scale lands
				// within a tiny distance of the target; Changing still runs in that frame.
				if(mTarget.localScale == Vector3.one * TargetScale){
					IsChanging = false;
					Finished(null);
				}
				Changing(null);
			}
		}
	}
}
