// Stand-in for Unity's ParticleSystem: holds its settings and counts what it emits (no simulation).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        int m_Count;

        public int particleCount { get { return m_Count; } }

        public void Emit(int count) { if (count > 0) m_Count += count; }
    }
}
