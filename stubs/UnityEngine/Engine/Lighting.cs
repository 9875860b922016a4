// Stand-in for Unity's Light, RenderSettings, DynamicGI and Projector: they hold the values the scripts set and read (no rendering, so DynamicGI.UpdateEnvironment has nothing to recompute).
namespace UnityEngine
{
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public float intensity = 1f;
    }

    public static class RenderSettings
    {
        public static float ambientIntensity = 1f;
        public static float reflectionIntensity = 1f;
        static Material s_Skybox;
        static bool s_SkyboxSet;

        // The scene's skybox: by default a cubemap skybox material with _Exposure 1.
        public static Material skybox
        {
            get
            {
                if (!s_SkyboxSet)
                {
                    s_SkyboxSet = true;
                    s_Skybox = Host.BuildAsset(() => new Material(Shader.Find("Skybox/Cubemap")) { name = "Skybox" });
                    s_Skybox.SetFloat("_Exposure", 1f);
                    s_Skybox.SetFloat("_Rotation", 0f);
                }
                return s_Skybox;
            }
            set { s_Skybox = value; s_SkyboxSet = true; }
        }

        internal static void Reset()
        {
            ambientIntensity = 1f;
            reflectionIntensity = 1f;
            s_Skybox = null;
            s_SkyboxSet = false;
        }
    }

    public static class DynamicGI
    {
        public static void UpdateEnvironment() { }
    }

    public class Projector : Behaviour
    {
        public Material material;
        public float orthographicSize = 10f;
    }
}
