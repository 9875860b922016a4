// Host interface of the engine stand-in (not Unity's API): the frame loop in Unity's order, level loading,
// the asset scope and the reset of all engine state between runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Host
    {
        static bool s_focusSent;

        /// <summary>Runs one frame of dt seconds (unscaled).</summary>
        public static void Step(float dt = frameTime)
        {
            InputFrameStart();

            Time.s_unscaledDeltaTime = dt;
            Time.s_unscaledTime += dt;
            Time.s_deltaTime = dt * Time.timeScale;
            Time.s_time += Time.s_deltaTime;
            Time.s_frameCount++;

            RunStarts();
            if (!s_focusSent) { s_focusSent = true; ApplicationFocus(true); }

            while (Time.fixedDeltaTime > 0f && Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time + 1e-6)
            {
                Time.s_fixedTime += Time.fixedDeltaTime;
                Time.s_inFixedUpdate = true;
                try
                {
                    RunMessage("FixedUpdate");
                    Coroutines.s_fixedStep++;
                    Coroutines.Run(Coroutines.Wait.Fixed);
                }
                finally { Time.s_inFixedUpdate = false; }
            }

            RunMessage("Update");
            Coroutines.Run(Coroutines.Wait.NextFrame);
            Invokes.Run();
            RunMessage("LateUpdate");
            RunMessage("OnGUI");
            Coroutines.Run(Coroutines.Wait.EndOfFrame);
            Lifecycle.ProcessDestroys();

            if (Application.s_pendingLevel >= 0)
            {
                int level = Application.s_pendingLevel;
                Application.s_pendingLevel = -1;
                LoadLevel(level);
            }

            InputFrameEnd();
        }

        static void RunStarts()
        {
            for (int guard = 0; Lifecycle.pendingStart.Count > 0 && guard < 100; guard++)
            {
                var list = Lifecycle.pendingStart.ToArray();
                Lifecycle.pendingStart.Clear();
                foreach (var mb in list)
                {
                    mb.m_startQueued = false;
                    if (mb.m_started || !mb.IsAlive || !mb.m_enabledActive) continue;
                    mb.m_started = true;
                    Lifecycle.Send(mb, "Start");
                }
            }
        }

        static void RunMessage(string message)
        {
            foreach (var mb in Lifecycle.behaviours.ToArray())
            {
                if (mb.m_destroyed || !mb.m_started || !mb.m_enabledActive) continue;
                var m = Lifecycle.FindMethod(mb.GetType(), message, 0);
                if (m == null || m.GetParameters().Length != 0) continue;
                if (message == "OnGUI") GUI.ResetState();
                Lifecycle.Call(mb, m, null);
            }
        }

        /// <summary>Sends OnApplicationFocus(focus) to every active script (the first Step sends true).</summary>
        public static void ApplicationFocus(bool focus)
        {
            foreach (var mb in Lifecycle.behaviours.ToArray())
            {
                if (mb.m_destroyed || !mb.m_awoken || !mb.m_gameObject.activeInHierarchy) continue;
                var m = Lifecycle.FindMethod(mb.GetType(), "OnApplicationFocus", 1);
                if (m != null && m.GetParameters().Length == 1) Lifecycle.Call(mb, m, focus);
            }
        }

        /// <summary>Loads a level now: destroys the scene's objects (not those kept by DontDestroyOnLoad), then levelBuilder(index).</summary>
        public static void LoadLevel(int index)
        {
            Lifecycle.UnloadScene();
            Application.s_loadedLevel = index;
            Application.s_pendingLevel = -1;
            levelBuilder(index);
        }

        /// <summary>Runs build inside an asset scope: the objects it creates are assets (no messages, not found by Find).</summary>
        internal static T BuildAsset<T>(Func<T> build)
        {
            Lifecycle.assetScope++;
            try { return build(); }
            finally { Lifecycle.assetScope--; }
        }

        /// <summary>Unloads the scene as a level change does (OnDisable/OnDestroy, so the scripts leave the
        /// project's static events), destroys the rest without messages, clears all engine state and sets
        /// the Host fields back to their defaults.</summary>
        public static void Reset()
        {
            Lifecycle.UnloadScene();
            Lifecycle.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Resources.Clear();
            TagManager.Clear();
            Time.Clear();
            Application.Clear();
            s_focusSent = false;

            platform = RuntimePlatform.Android;
            screenWidth = 750;
            screenHeight = 1334;
            dataFolder = "run";
            projectFolder = null;
            output = (kind, text) => Console.WriteLine("[" + kind + "] " + text);
            androidActivity = (method, args) => null;
            levelBuilder = index => { };
            levelNames = new List<string>();
            prefabs = new Dictionary<string, Func<GameObject>>();
            bundleAssets = () => new GameObject[0];
            hostMap = new Dictionary<string, string>();
            gyroAttitude = Quaternion.identity;

            InputReset();
        }
    }
}
