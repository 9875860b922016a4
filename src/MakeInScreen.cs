using UnityEngine;

/// <summary>
/// Places a character inside the edit view (the capture rect) at a chosen depth from the camera.
/// </summary>
public class MakeInScreen : MonoBehaviour
{
    private const float defaultDepth = 2f;

    // distance from the camera used by GetTargetPosCenter
    private float depth = defaultDepth;

    private Camera _relativeCam;

    /// <summary>
    /// Camera the depth is measured from; Camera.main until one is set.
    /// </summary>
    public Camera relativeCam
    {
        get { return _relativeCam != null ? _relativeCam : Camera.main; }
        set { _relativeCam = value; }
    }

    public void InitMakeInScreen()
    {
        depth = defaultDepth;
    }

    public void InitMakeInScreen(float _depth)
    {
        depth = _depth;
    }

    /// <summary>
    /// World point at the centre of the capture rect, depth units in front of the camera.
    /// </summary>
    public Vector3 GetTargetPosCenter()
    {
        Rect rect = RectCtr.Instance.GetCaptureRect();
        return relativeCam.ScreenToWorldPoint(new Vector3(rect.center.x, rect.center.y, depth));
    }

    /// <summary>
    /// Moves the character so the centre of all its renderers lands on GetTargetPosCenter.
    /// </summary>
    public void MakeCenterPose()
    {
        Vector3 center = transform.position;
        Renderer[] renders = GetComponentsInChildren<Renderer>();
        if (renders.Length > 0)
        {
            Bounds bounds = renders[0].bounds;
            for (int i = 1; i < renders.Length; i++)
            {
                bounds.Encapsulate(renders[i].bounds);
            }
            center = bounds.center;
        }
        transform.position += GetTargetPosCenter() - center;
    }
}
