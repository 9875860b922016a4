// Stand-in for Final IK's FBBIKHeadEffector: holds the weights, bend bones and solver it is given; solves nothing.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class FBBIKHeadEffector : MonoBehaviour
    {
        [System.Serializable]
        public class BendBone
        {
            public Transform transform;
            public float weight = 0.5f;
        }

        public FullBodyBipedIK ik;
        public float positionWeight = 1f;
        public float rotationWeight = 1f;
        public float bendWeight = 1f;
        public BendBone[] bendBones = new BendBone[0];

        public void Init(FullBodyBipedIK ik)
        {
            this.ik = ik;
        }
    }
}
