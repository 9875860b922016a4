using UnityEngine;

/// <summary>
/// Serializable lets Unity show and save this plain class inside a component's fields.
/// </summary>
[System.Serializable]
public class BendingSegment
{
	public Transform firstTransform; // the first Transform involved in bending
	public Transform lastTransform; // the last Transform involved in bending
	/// <summary>
	/// Internal fields are not serialized, so they hold runtime state that is not saved with the
	/// scene.
	/// </summary>
	internal float angleH; // horizontal angle from reference look direction
	
	internal float angleV; // vertical angle from reference look direction
	internal Vector3 dirUp; // rotation axis for horizontal bending
	internal Vector3 referenceLookDir; // look direction that all the bending is calculated from
	internal Vector3 referenceUpDir; // up direction that all the bending is calculated from
	internal int chainLength; // number of items in the chain
	internal Quaternion[] origRotations;
	
	public float thresholdAngleDifference;
	public float bendingMultiplier = 0.6f;
	public float maxAngleDifference = 30f;
	public float maxBendingAngle = 80f;
	public float responsiveness = 5f;
}

[System.Serializable]
public class NonAffectedJoints
{
	public Transform joint;
	public float effect;
}
