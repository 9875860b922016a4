// Stand-in for Dynamic Shadow Projector's DrawTargetObject: holds the object whose shadow would be drawn.
using UnityEngine;

namespace DynamicShadowProjector
{
    public class DrawTargetObject : MonoBehaviour
    {
        public Transform target;
    }
}
