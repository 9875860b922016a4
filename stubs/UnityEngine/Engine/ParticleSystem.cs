// Stand-in for Unity's ParticleSystem: holds its settings and counts what it emits (no simulation).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startSize = 1f;
        public float startSpeed = 5f;
        public float startLifetime = 5f;
        public float duration = 5f;
        public float emissionRate = 10f;
        public bool loop = true;
        public bool playOnAwake = true;
        bool m_Playing;
        int m_Count;

        public bool isPlaying { get { return m_Playing; } }
        public bool isStopped { get { return !m_Playing; } }
        public int particleCount { get { return m_Count; } }

        public void Emit(int count) { if (count > 0) m_Count += count; }
        public void Play() { m_Playing = true; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { m_Playing = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Pause() { m_Playing = false; }
        public void Clear() { m_Count = 0; }
        public void Clear(bool withChildren) { Clear(); }
    }
}
