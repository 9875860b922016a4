// Stand-in for Final IK's BipedReferences: the bones the full-body solver uses (only root and head here).
using UnityEngine;

namespace RootMotion
{
    [System.Serializable]
    public class BipedReferences
    {
        public Transform head;
    }
}
