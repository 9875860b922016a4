// Stand-in for Final IK's FullBodyBipedIK: no solver; AutoDetectReferences finds the head bone by name.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class FullBodyBipedIK : MonoBehaviour
    {
        public BipedReferences references = new BipedReferences();

        /// <summary>
        /// Only the head bone is found, by name, while Final IK detects every biped bone.
        /// </summary>
        public void AutoDetectReferences()
        {
            references = new BipedReferences();
            references.head = FindByName(transform, "head");
        }

        static Transform FindByName(Transform t, string part)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (c.name.ToLowerInvariant().Contains(part)) return c;
                Transform found = FindByName(c, part);
                if (found != null) return found;
            }
            return null;
        }
    }
}
