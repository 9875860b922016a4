/*
 * Plays a given audio clip through the AudioSource on the same object, reached through a static
 * instance set by the latest Awake.
 */
using UnityEngine;
//音乐播放
[RequireComponent(typeof(AudioSource))]
public class AudioController : MonoBehaviour 
{
	AudioSource audioSource;
	private static AudioController _instance;
	public static AudioController GetInstance
	{
		get
		{
			return _instance;
		}
	}
	void Awake()
	{
		_instance = this;
		audioSource = gameObject.GetComponent<AudioSource>();
	}
	public void PlayAudio(AudioClip _clip)
	{
		if(_clip)
		{
			audioSource.clip = _clip;
			audioSource.Play();
		}
	}
}
