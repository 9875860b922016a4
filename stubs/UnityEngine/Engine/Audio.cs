// Stand-in for Unity's AudioSource and AudioClip: no sound; a source reports isPlaying for its clip's length (by Time.time).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Settable here so the host can make clips of a given length.</summary>
        public float length = 1f;
        public int channels = 1;
        public int frequency = 44100;
        public int samples { get { return (int)(length * frequency); } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, channels = channels, frequency = frequency, length = frequency > 0 ? lengthSamples / (float)frequency : 0f };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        bool m_Playing;
        float m_Until;

        public bool isPlaying
        {
            get { return m_Playing && (loop || Time.time < m_Until); }
        }

        public void Play()
        {
            m_Playing = true;
            m_Until = Time.time + (clip != null ? clip.length : 0f);
        }

        public void Play(ulong delay) { Play(); }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            float until = Time.time + clip.length;
            if (!isPlaying || until > m_Until) m_Until = until;
            m_Playing = true;
        }

        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
    }
}
