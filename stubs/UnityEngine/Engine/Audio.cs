// Stand-in for Unity's AudioSource and AudioClip: no sound; a source reports isPlaying for its clip's length (by Time.time).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Settable here so the host can make clips of a given length.</summary>
        public float length = 1f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = frequency > 0 ? lengthSamples / (float)frequency : 0f };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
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
    }
}
