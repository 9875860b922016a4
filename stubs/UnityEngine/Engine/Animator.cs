// Stand-in for Unity's Animator, RuntimeAnimatorController, AnimationClip and AnimatorStateInfo: the controller's clips are its states; CrossFade/Play set the state playing on a layer.
using System;
using System.Text;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;

        /// <summary>Stand-in extra for the host: a clip with this name and length.</summary>
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class RuntimeAnimatorController : Object
    {
        AnimationClip[] m_Clips = new AnimationClip[0];

        /// <summary>Stand-in extra for the host: a controller whose states are these clips.</summary>
        public RuntimeAnimatorController(params AnimationClip[] clips) { animationClips = clips; }

        /// <summary>Settable here so the host can give a controller its clips.</summary>
        public AnimationClip[] animationClips
        {
            get { return (AnimationClip[])m_Clips.Clone(); }
            set { m_Clips = value == null ? new AnimationClip[0] : (AnimationClip[])value.Clone(); }
        }

        internal AnimationClip Find(int hash)
        {
            foreach (var c in m_Clips) if (c != null && Animator.StringToHash(c.name) == hash) return c;
            return null;
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        /// <summary>Stand-in extra: the state playing on each layer (index = layer; null when none).</summary>
        public string[] layerStates = new string[2];
        float[] m_StartTimes = new float[2];

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return unchecked((int)~crc);
        }

        AnimationClip Clip(int hash) { return runtimeAnimatorController != null ? runtimeAnimatorController.Find(hash) : null; }

        public bool HasState(int layerIndex, int stateID) { return Clip(stateID) != null; }

        // The layer of a clip when the call gives none: 1 for face clips, else 0.
        static int LayerOf(string clipName) { return clipName != null && clipName.StartsWith("face") ? 1 : 0; }

        void SetState(int hash, int layer)
        {
            var clip = Clip(hash);
            if (clip == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found");
                return;
            }
            if (layer < 0) layer = LayerOf(clip.name);
            if (layer >= layerStates.Length)
            {
                Array.Resize(ref layerStates, layer + 1);
                Array.Resize(ref m_StartTimes, layer + 1);
            }
            layerStates[layer] = clip.name;
            m_StartTimes[layer] = Time.time;
        }

        public void CrossFade(string stateName, float transitionDuration) { CrossFade(StringToHash(stateName), transitionDuration, -1); }
        public void CrossFade(int stateNameHash, float transitionDuration, int layer) { SetState(stateNameHash, layer); }
    }
}
