/*
 * Keeps a static reference to the latest instance and plays named clips on two AudioSources added
 * in Awake. One source is for scene audio and one for touch audio, so both can sound at once.
 */
using UnityEngine;
public class ARAudioController : MonoBehaviour {
    private static ARAudioController _instance;
    public static ARAudioController GetInstance {
        get{ return _instance; }
    }
    public AudioInfo[] sceneAudios;
    public AudioInfo[] touchAudios;
    AudioSource sceneAS;
    AudioSource touchAS;
    void Awake(){
        _instance = this;
        sceneAS = gameObject.AddComponent<AudioSource>();
        touchAS = gameObject.AddComponent<AudioSource>();
    }
    public void PlaySceneAudio(string name){
        // A playing scene clip is never interrupted; requests made meanwhile are dropped.
        if(sceneAS.isPlaying){
            return;
        }
        AudioClip clip = null;
        foreach(AudioInfo ai in sceneAudios){
            if(ai.name.Equals(name)){
                clip = ai.clip;
                break;
            }
        }
        sceneAS.clip = clip;
        sceneAS.Play();
    }
    /// <summary>
    /// A touch request restarts the touch source even while it plays; the first entry with a
    /// matching name wins.
    /// </summary>
    public void PlayTouchAudio(string name){
        AudioClip clip = null;
        foreach(AudioInfo ai in touchAudios){
            if(ai.name.Equals(name)){
                clip = ai.clip;
                break;
            }
        }
        touchAS.clip = clip;
        touchAS.Play();
    }
}

[System.Serializable]
public class AudioInfo{
    public string name;
    public AudioClip clip;
}
