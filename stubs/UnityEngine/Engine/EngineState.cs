// Stand-in plumbing (not Unity's API): puts the static state of the engine parts in Engine/ back to its start on Host.Reset.
namespace UnityEngine
{
    internal static class EngineState
    {
        internal static void Reset()
        {
            Physics.Reset();
            RenderSettings.Reset();
            DynamicGI.updateEnvironmentCount = 0;
            Shader.Clear();
            Font.Reset();
            GUI.Reset();
            AssetBundle.Clear();
        }
    }
}
