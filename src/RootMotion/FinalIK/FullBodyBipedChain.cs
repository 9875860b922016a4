using UnityEngine;
using System;
namespace RootMotion.FinalIK {
	/// <summary>
	/// IDs for the 4 IK chains.
	/// </summary>
	[Serializable]
	public enum FullBodyBipedChain {
		/// <summary>
		/// Order fixes the implicit values 0 to 3; serialized fields store these numbers.
		/// </summary>
		LeftArm, RightArm, LeftLeg, RightLeg
	}
}
