using UnityEngine;

/// <summary>
/// Plane geometry helpers.
/// </summary>
public static class Math3d
{
	/// <summary>
	/// True when segment a1-a2 meets segment b1-b2, endpoints included; hit is the crossing point.
	/// Parallel or apart segments give false and Vector2.zero.
	/// </summary>
	public static bool segmentsIntr(out Vector2 hit, Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2)
	{
		hit = Vector2.zero;
		Vector2 r = a2 - a1;
		Vector2 s = b2 - b1;
		float denom = r.x * s.y - r.y * s.x;
		if (Mathf.Abs(denom) < 1e-6f)
		{
			return false;
		}
		Vector2 d = b1 - a1;
		float t = (d.x * s.y - d.y * s.x) / denom;
		float u = (d.x * r.y - d.y * r.x) / denom;
		if (t < 0 || t > 1 || u < 0 || u > 1)
		{
			return false;
		}
		hit = a1 + r * t;
		return true;
	}
}
