/*
 * Drops a target from a start position onto an end position with an eased tween. Meanwhile a black
 * textured shadow at the landing spot grows from a twentieth of its size back to full.
 * GetAppearance places the target and shrinks the shadow, and Appearance starts both tweens. Once
 * the target arrives, Update calls Finished, which snaps the target into place and destroys the
 * shadow.
 */
using UnityEngine;

namespace AR
{
  public class AppearanceJumpIn : AppearanceStrategy
  {

    public static AppearanceJumpIn GetAppearance(GameObject target, Vector3 startPos, Vector3 endPos, float time, Transform simpleShadow, Texture shadowTexture)
    {
      AppearanceJumpIn aji = target.GetComponent<AppearanceJumpIn>();
      if (aji == null) {
        aji = target.AddComponent<AppearanceJumpIn>();
      }
      aji.mStartPos = startPos;
      aji.mEndPos = endPos;
      aji.mTarget = target.transform;
      aji.mSimpleShadow = simpleShadow;
      aji.mTime = time;

      target.transform.position = startPos;
      // The shadow sits at endPos in its parent's local space, while the target moves in world
      // space.
      aji.mSimpleShadow.localPosition = endPos;
      aji.mSimpleShadow.localScale *= shadowScaler;
      Material mat = new Material(aji.mSimpleShadow.GetComponent<Renderer>().material);
      aji.mSimpleShadow.GetComponent<Renderer>().material = mat;
      mat.mainTexture = shadowTexture;
      mat.color = Color.black;
      return aji;
    }

    public Vector3 mStartPos;
    public Vector3 mEndPos;
    public float mTime;
    public Transform mTarget;
    public Transform mSimpleShadow;
		private Texture shadowTexture;
    static float shadowScaler = 0.05f;
    public bool IsChanging = false;
    public override void Appearance(object param)
    {
      base.Appearance(param);
      //transform位置的改变。
      TweenPosition tp = TweenPosition.Begin(mTarget.gameObject, mTime, mEndPos);
      // Eased curve: at about 91% of the time only about 69% of the distance is covered, so the
      // rest comes in a steep final stretch.
      tp.animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(0.9105167f, 0.6926682f, 2.436584f, 2.436584f), new Keyframe(1, 1, 4.464183f, 4.464183f));
      //transform大小的改变。
      Vector3 scale = mSimpleShadow.localScale/shadowScaler;
      TweenScale.Begin(mSimpleShadow.gameObject, mTime, scale);
      IsChanging = true;
    }
    public override void Finished(object param)
    {
      IsChanging = false;
			mTarget.position = mEndPos;
			Destroy(mSimpleShadow.gameObject);
			Resources.UnloadUnusedAssets();
      base.Finished(param);
    }
    public override void Changing(object param)
    {
      base.Changing(param);
    }
    void Update()
    {
      if (IsChanging)
      {
        if (mTarget.position == mEndPos)
        {
          IsChanging = false;
          Finished(null);
        }
        Changing(null);
      }
    }
		
		void OnDestroy()
		{
			if(mSimpleShadow != null){
				Destroy(mSimpleShadow.gameObject);
				Resources.UnloadUnusedAssets();
			}
		}
  }
}
