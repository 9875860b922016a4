/*
 * Holds quaternion experiments on a cube. Keys A, S, D and F each set the cube's rotation from
 * this transform or from TestQuat. Each picker value, read as an angle and a radial fraction,
 * places a sphere on a curved surface in the cube's local space.
 */
using UnityEngine;

public class TestQuaterion : MonoBehaviour {

	public Transform cube;
	public Transform cameraTrans;
	public Transform plane;
	public UIColorPicker picker;

	public Transform sphere;

	private Vector3 projectRight;

	public Quaternion TestQuat;

	public Transform parent;
	public Transform child;
	public Transform target;



	// Use this for initialization
	void Start () {
		picker.SetDelegate(GetValue);
	}
	 
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKeyDown(KeyCode.A))
		{
			// Each FromToRotation(forward, right) is a 90° turn about Y, so the pair adds a 180°
			// turn about Y on top of this transform's rotation.
			cube.rotation = transform.rotation * Quaternion.FromToRotation(Vector3.forward, Vector3.right) * Quaternion.FromToRotation(Vector3.forward, Vector3.right);
		}
		if(Input.GetKeyDown(KeyCode.S))
		{
			cube.rotation = Quaternion.Inverse(TestQuat);
		}
		if(Input.GetKeyDown(KeyCode.D))
		{
			cube.rotation = new Quaternion(-TestQuat.x, TestQuat.y, TestQuat.z, TestQuat.w);
		}
		if(Input.GetKeyDown(KeyCode.F))
		{
			cube.rotation = new Quaternion(360-TestQuat.x, TestQuat.y, TestQuat.z, TestQuat.w);
		}

	}


	void GetLocalRotation(){
		// Removing the parent's rotation gives the target's rotation relative to the parent, so
		// after reparenting, the child's world rotation equals the target's.
		Quaternion localRotation = Quaternion.Inverse(parent.rotation) * target.rotation;
		child.parent = parent;
		child.localRotation = localRotation;
	}

	void MakeRotation(){
		Vector3 bootomPoint = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10));
		Vector3 topPoint = Camera.main.ScreenToWorldPoint(new Vector3(0, 100, 10));
		
		Vector3 deltaPosition = topPoint - bootomPoint;
		deltaPosition = Vector3.ProjectOnPlane(deltaPosition, plane.up).normalized;
		Quaternion rotation = Quaternion.identity;
		// The cube faces the screen-up direction flattened onto the plane, with plane.up as its
		// up.
		rotation.SetLookRotation(deltaPosition, plane.up);
		
		cube.rotation = rotation;
	}

	Vector3 GetSpherePosition(float angle, float distance){
		float SHADOW_OFFSET_Y = 0.2f;				// 影子的偏移
		// After scaling by 1.2, inputs up to about 0.83 stay on the upper half; e.g. 0.5 becomes
		// 0.6, and angle 0 gives x = 1.2, z = 0, y = sqrt(4 − 1.44) = 1.6.
		distance = (1+SHADOW_OFFSET_Y)*distance;
		float Radius = 2.0f;						// 球的半径

		if(distance <= 1){
			angle *= Mathf.Deg2Rad;
			float x = distance * Radius * Mathf.Cos(angle);
			float z = distance * Radius * Mathf.Sin(angle);
			float y = Mathf.Sqrt(Radius * Radius - (x*x + z*z));
			return new Vector3(x, y, z);
		}else{
			// Past 1 the fraction folds back (1.2 becomes 0.8) and y turns negative, continuing
			// onto the lower half: x = 1.6, y = −sqrt(4 − 2.56) = −1.2.
			distance = 1 - (distance - 1);
			angle *= Mathf.Deg2Rad;
			float x = distance * Radius * Mathf.Cos(angle);
			float z = distance * Radius * Mathf.Sin(angle);
			float y = -1 * Mathf.Sqrt(Radius * Radius - (x*x + z*z));
			return new Vector3(x, y, z);
		}
	}

	public void GetValue(Vector2 _value){
		Vector3 pickValue = GetSpherePosition(_value.x, _value.y);
		sphere.position = cube.TransformPoint(pickValue);
	}


}
