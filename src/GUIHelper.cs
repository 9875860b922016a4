using UnityEngine;

/// <summary>
/// IMGUI drawing helpers, called from OnGUI.
/// </summary>
public static class GUIHelper
{
	private static Texture2D lineTex;

	public static void BeginGroup(Rect rect)
	{
		GUI.BeginGroup(rect);
	}

	public static void EndGroup()
	{
		GUI.EndGroup();
	}

	/// <summary>
	/// Draws a 1 pixel line in GUI space (origin top-left).
	/// </summary>
	public static void DrawLine(Vector2 from, Vector2 to, Color color)
	{
		if (lineTex == null)
		{
			lineTex = new Texture2D(1, 1);
			lineTex.SetPixel(0, 0, Color.white);
			lineTex.Apply();
		}
		Matrix4x4 matrix = GUI.matrix;
		Color savedColor = GUI.color;

		Vector2 d = to - from;
		float angle = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;
		GUI.color = color;
		GUIUtility.RotateAroundPivot(angle, from);
		GUI.DrawTexture(new Rect(from.x, from.y, d.magnitude, 1), lineTex);

		GUI.matrix = matrix;
		GUI.color = savedColor;
	}
}
