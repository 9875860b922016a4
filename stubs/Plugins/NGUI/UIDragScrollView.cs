// Stand-in for NGUI's UIDragScrollView: marks an item whose drags scroll a UIScrollView.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
