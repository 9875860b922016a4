using UnityEngine;
using System.IO;

/// <summary>
/// File helpers for captures and downloads. ReadAllBytes gives null when the file cannot be read.
/// </summary>
public static class FileUtils
{
	public static void WriteAllBytes(string path, byte[] bytes)
	{
		try
		{
			string dir = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(dir))
			{
				Directory.CreateDirectory(dir);
			}
			File.WriteAllBytes(path, bytes);
		}
		catch (System.Exception e)
		{
			Debug.LogError("WriteAllBytes failed: " + path + "\n" + e.Message);
		}
	}

	public static byte[] ReadAllBytes(string path)
	{
		try
		{
			return File.ReadAllBytes(path);
		}
		catch (System.Exception)
		{
			return null;
		}
	}

	public static bool IsExist(string path)
	{
		return File.Exists(path);
	}
}
