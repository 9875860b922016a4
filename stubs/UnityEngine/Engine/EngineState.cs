// Stand-in plumbing (not Unity's API): puts the static state of the engine parts in Engine/ back to its start on Host.Reset.
namespace UnityEngine
{
    internal static class EngineState
    {
        internal static void Reset()
        {
            RenderSettings.Reset();
            Shader.Clear();
            Font.Reset();
            GUI.Reset();
            AssetBundle.Clear();
        }
    }
}
