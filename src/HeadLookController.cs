using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Bends bone chains (neck, spine) so the character looks toward target. Each segment is the chain
/// from its firstTransform down to its lastTransform. StartInit must run once the segments are
/// filled; bending starts on the LateUpdate after it.
/// </summary>
public class HeadLookController : MonoBehaviour
{
    public List<BendingSegment> segments = new List<BendingSegment>();

    // world point to look at
    public Vector3 target;

    // 0 = no bending, 1 = full bending
    public float effect = 1f;

    // true: each frame the chains go back to the rest rotations recorded in StartInit before bending
    public bool overrideAnimation;

    private bool isInited;

    public void StartInit()
    {
        // Segments nearer the root bend first, so a later segment sees its parent already turned
        // and only takes what is left.
        segments.Sort((a, b) => GetDepth(a.firstTransform).CompareTo(GetDepth(b.firstTransform)));

        foreach (BendingSegment seg in segments)
        {
            seg.chainLength = 1;
            for (Transform t = seg.lastTransform; t != seg.firstTransform && t.parent != null; t = t.parent)
            {
                seg.chainLength++;
            }

            Transform[] chain = GetChain(seg);
            seg.origRotations = new Quaternion[chain.Length];
            for (int i = 0; i < chain.Length; i++)
            {
                seg.origRotations[i] = chain[i].localRotation;
            }

            // The character's facing at rest, kept in the frame of the chain's parent so it follows
            // the body.
            Transform frame = seg.firstTransform.parent;
            seg.referenceLookDir = frame.InverseTransformDirection(transform.forward);
            seg.referenceUpDir = frame.InverseTransformDirection(transform.up);
            seg.angleH = 0f;
            seg.angleV = 0f;
        }
        isInited = true;
    }

    private void LateUpdate()
    {
        if (!isInited)
        {
            return;
        }

        foreach (BendingSegment seg in segments)
        {
            Transform[] chain = GetChain(seg);
            if (overrideAnimation)
            {
                for (int i = 0; i < chain.Length; i++)
                {
                    chain[i].localRotation = seg.origRotations[i];
                }
            }

            Transform frame = seg.firstTransform.parent;
            Vector3 lookDir = frame.TransformDirection(seg.referenceLookDir).normalized;
            Vector3 upDir = frame.TransformDirection(seg.referenceUpDir).normalized;
            Vector3 targetDir = target - seg.lastTransform.position;

            // horizontal: signed angle around upDir from lookDir to the target's flat direction
            Vector3 flatDir = targetDir - upDir * Vector3.Dot(targetDir, upDir);
            float angleH = Vector3.Angle(lookDir, flatDir);
            if (Vector3.Dot(Vector3.Cross(lookDir, flatDir), upDir) < 0f)
            {
                angleH = -angleH;
            }
            // vertical: positive when the target is above the look plane
            float angleV = 90f - Vector3.Angle(upDir, targetDir);

            float t = Time.deltaTime * seg.responsiveness;
            seg.angleH = Mathf.Lerp(seg.angleH, GetBendAngle(angleH, seg), t);
            seg.angleV = Mathf.Lerp(seg.angleV, GetBendAngle(angleV, seg), t);

            // Tilt up/down around the right axis, then turn around the up axis; the turn is shared
            // equally by the bones of the chain.
            seg.dirUp = upDir;
            Vector3 rightDir = Vector3.Cross(upDir, lookDir);
            Quaternion bend = Quaternion.AngleAxis(seg.angleH * effect, upDir) * Quaternion.AngleAxis(-seg.angleV * effect, rightDir);
            Quaternion step = Quaternion.Slerp(Quaternion.identity, bend, 1f / chain.Length);
            for (int i = 0; i < chain.Length; i++)
            {
                chain[i].rotation = step * chain[i].rotation;
            }
        }
    }

    /// <summary>
    /// How far a segment turns for a target angle: nothing within thresholdAngleDifference,
    /// bendingMultiplier of the rest, but never leaving more than maxAngleDifference to the bones
    /// after it, and never more than maxBendingAngle. E.g. neck (0, 0.7, 15, 38) and 30 degrees
    /// gives 21.
    /// </summary>
    private static float GetBendAngle(float angle, BendingSegment seg)
    {
        float bend = Mathf.Sign(angle) * Mathf.Max(0f, Mathf.Abs(angle) - seg.thresholdAngleDifference) * seg.bendingMultiplier;
        bend = Mathf.Clamp(bend, angle - seg.maxAngleDifference, angle + seg.maxAngleDifference);
        return Mathf.Clamp(bend, -seg.maxBendingAngle, seg.maxBendingAngle);
    }

    // the chain from firstTransform (index 0) to lastTransform
    private static Transform[] GetChain(BendingSegment seg)
    {
        Transform[] chain = new Transform[seg.chainLength];
        Transform t = seg.lastTransform;
        for (int i = chain.Length - 1; i >= 0; i--)
        {
            chain[i] = t;
            t = t.parent;
        }
        return chain;
    }

    private static int GetDepth(Transform t)
    {
        int depth = 0;
        for (; t.parent != null; t = t.parent)
        {
            depth++;
        }
        return depth;
    }
}
