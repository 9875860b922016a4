/*
 * Tags a transform with a body part and look settings, and each LateUpdate, while a flag is set,
 * rotates it until its world rotation is within one degree of the target.
 */
using UnityEngine;

public class BodyPartIdentify : MonoBehaviour
{
	public enum Struct_BodyPart
	{
		spine1,
		spine2,
		neck,
		head,
		elbowLeft,
		elbowRight,
		handLeft,
		handRight,
		kneeLeft,
		kneeRight,
		footLeft,
		footRight,
		root
	}

	public Struct_BodyPart bodyPart;
	private bool isStartRotate;
	private Quaternion rotateTo;
	private Quaternion rotateFrom;

	[Range(0f,1f)]
	public float lookStrength = 1;
	[Range(0,180)]
	public float LookAngle = 90;
	public void InitRotateTo(Quaternion _ro)
	{
	}
	void LateUpdate()
	{
		if(isStartRotate) {
			// The Slerp fraction is Time.deltaTime (about 0.016 at 60 fps), so each frame
			// premultiplies the local rotation by a rotation close to rotateFrom.
			transform.localRotation = Quaternion.Slerp(rotateFrom, rotateTo, Time.deltaTime) * transform.localRotation;
			if(Quaternion.Angle(transform.rotation, rotateTo) < 1)
			{
				isStartRotate = false;
			}
		}
	}
}
