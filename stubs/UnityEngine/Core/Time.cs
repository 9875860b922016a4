// Stand-in for Unity's Time: values advanced by the host's frame loop (Host.Step).
namespace UnityEngine
{
    public class Time
    {
        internal static double s_time, s_fixedTime, s_unscaledTime;
        internal static float s_deltaTime, s_unscaledDeltaTime;
        internal static int s_frameCount;
        internal static bool s_inFixedUpdate;

        internal static void Clear()
        {
            s_time = s_fixedTime = s_unscaledTime = 0;
            s_deltaTime = s_unscaledDeltaTime = 0f;
            s_frameCount = 0;
            s_inFixedUpdate = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }

        public static float time { get { return (float)(s_inFixedUpdate ? s_fixedTime : s_time); } }
        public static float deltaTime { get { return s_inFixedUpdate ? fixedDeltaTime : s_deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
    }
}
