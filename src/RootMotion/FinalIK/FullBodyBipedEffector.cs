using UnityEngine;
using System;

namespace RootMotion.FinalIK {
	/// <summary>
	/// Effectors in body order.
	/// </summary>
	[Serializable]
	public enum FullBodyBipedEffector {
		/// <summary>
		/// Body is 0; members are paired left then right, so reordering changes serialized values.
		/// </summary>
		Body,
		LeftShoulder, RightShoulder,
		LeftThigh, RightThigh,
		LeftHand, RightHand, 
		LeftFoot, RightFoot
	}
}
