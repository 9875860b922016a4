using UnityEngine;

/// <summary>
/// Plays a frame sequence once from Resources on this object's UITexture. Frame i is loaded from
/// framePath + i (i from 0 to frameCount - 1). Frames are held only while used, so
/// Resources.UnloadUnusedAssets can free them after EndToClear.
/// </summary>
public class PlayImages : MonoBehaviour
{
	public enum ImageArrayPlayMode
	{
		Once
	}

	public string framePath;
	public int frameCount;
	public float fps = 15;

	private Texture[] frames;
	private bool isPlaying;
	private float playTime;

	public void StartDefaultSettingAnimation()
	{
		LoadFrames();
		playTime = 0;
		isPlaying = true;
		ShowFrame(0);
	}

	public void SetFrame(int index)
	{
		LoadFrames();
		isPlaying = false;
		ShowFrame(index);
	}

	public void EndToClear()
	{
		isPlaying = false;
		GetComponent<UITexture>().mainTexture = null;
		frames = null;
	}

	void Update()
	{
		if (!isPlaying || frameCount <= 0)
		{
			return;
		}
		playTime += Time.deltaTime;
		int step = (int)(playTime * fps);
		if (step >= frameCount)
		{
			ShowFrame(frameCount - 1);
			isPlaying = false;
			SendMessageUpwards("PlayOverMessage", ImageArrayPlayMode.Once, SendMessageOptions.DontRequireReceiver);
			return;
		}
		ShowFrame(step);
	}

	private void LoadFrames()
	{
		if (frames != null)
		{
			return;
		}
		frames = new Texture[frameCount];
		for (int i = 0; i < frameCount; i++)
		{
			frames[i] = Resources.Load(framePath + i) as Texture;
		}
	}

	private void ShowFrame(int index)
	{
		if (index >= 0 && index < frames.Length)
		{
			GetComponent<UITexture>().mainTexture = frames[index];
		}
	}
}
