/*
 * Adds or reuses a component that spawns copies of an effect prefab when the appearance starts. It
 * then counts mTime down each frame and reports progress and completion through the
 * AppearanceStrategy callbacks. GetAppearance sets the fields, so it must run before Appearance.
 */
using UnityEngine;

namespace AR
{
	public class AppearanceEffect : AppearanceStrategy
	{
		public GameObject mEffectPrefab;
		public float mTime;
		public Transform mTarget;
		bool IsChanging = false;
		
		public Vector3 mEffectPos;
		
		/// <summary>
		/// Reuses any AppearanceEffect already on the target, so a repeated call overwrites its
		/// settings instead of stacking components.
		/// </summary>
		public static AppearanceEffect GetAppearance(GameObject target , float time , GameObject effectObj , Vector3 effectPos)
		{
			AppearanceEffect tmp = target.GetComponent<AppearanceEffect>();
			if(tmp == null){
				tmp = target.AddComponent<AppearanceEffect>();
			}
			tmp.mTarget = target.transform;
			tmp.mTime = time;
			tmp.mEffectPrefab = effectObj;
			tmp.mEffectPos = effectPos;
			
			return tmp;
		}
		public override void Appearance(object param)
		{
			base.Appearance(param);
			if(param == null){
				GameObject effect;
				effect = Instantiate(mEffectPrefab , mEffectPos , Quaternion.identity) as GameObject;
				effect.SetActive(true);
			}
			else if((int)param == 4){
				GameObject effect;
				effect = Instantiate(mEffectPrefab , mEffectPos + mTarget.rotation * Vector3.forward * 0.3f , Quaternion.identity) as GameObject;
				effect.SetActive(true);
				effect = Instantiate(mEffectPrefab , mEffectPos + mTarget.rotation * (Vector3.back * 0.3f+Vector3.left * 0.1f) , Quaternion.identity) as GameObject;
				effect.SetActive(true);
				effect = Instantiate(mEffectPrefab , mEffectPos + mTarget.rotation * (Vector3.back * 0.3f+Vector3.right * 0.1f) , Quaternion.identity) as GameObject;
				effect.SetActive(true);
			}
			IsChanging = true;
		}
		
		public override void Changing (object param)
		{
			base.Changing (param);
		}
		
		public override void Finished(object param)
		{
			IsChanging = false;
			base.Finished (param);	
		}
		
		void Update()
		{
			if(IsChanging){
				mTime -= Time.deltaTime;
				if(mTime <= 0f){
					IsChanging = false;
					Finished(null);
				}
				// Changing still runs once in the frame where Finished fires.
				Changing(null);
			}
		}
	}
}
