// Host interface of the engine stand-in. This is not Unity's API: it is what the program that
// plays Unity's player and the native app around it (example/) and the tests use to set the
// platform, the screen, the folders and the input, to register placeholder prefabs, asset-bundle
// contents and level builders, to answer the native Android activity, to step frames and to reset
// all engine state between runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Application.platform.</summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;

        /// <summary>Screen.width and Screen.height.</summary>
        public static int screenWidth = 750;
        public static int screenHeight = 1334;

        /// <summary>
        /// Root folder of the files the app reads and writes: Application.dataPath is dataFolder/Data,
        /// persistentDataPath dataFolder/persistent, temporaryCachePath dataFolder/cache,
        /// streamingAssetsPath dataPath/StreamingAssets. Created when missing.
        /// </summary>
        public static string dataFolder = "run";

        /// <summary>
        /// Folder that holds ProjectSettings/TagManager.asset and src/Resources. Null: found by
        /// walking up from the current directory, then from the program's own folder.
        /// </summary>
        public static string projectFolder;

        /// <summary>Every line the engine prints: kind is "log", "warning" or "error".</summary>
        public static Action<string, string> output = (kind, text) => Console.WriteLine("[" + kind + "] " + text);

        /// <summary>The native activity: every AndroidJavaObject.Call on the current activity (method, arguments) → result.</summary>
        public static Func<string, object[], object> androidActivity = (method, args) => null;

        /// <summary>Builds the scene of a level (by build index); called by Application.LoadLevel and LoadLevel(name).</summary>
        public static Action<int> levelBuilder = index => { };

        /// <summary>Level names by build index, for Application.LoadLevel(string) and loadedLevelName.</summary>
        public static List<string> levelNames = new List<string>();

        /// <summary>
        /// Placeholder prefabs by Resources path ("Paster", "prefabs/_ShadowController" …). The builder
        /// runs inside an asset scope: what it creates is an asset (no messages, not found by Find or
        /// FindObjectsOfType) until Object.Instantiate copies it into the scene.
        /// </summary>
        public static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

        /// <summary>The assets an existing asset-bundle file yields, built in an asset scope like prefabs.</summary>
        public static Func<GameObject[]> bundleAssets = () => new GameObject[0];

        /// <summary>WWW: host (as written in the code's URLs) → base URL on this machine, e.g. "http://127.0.0.1:5123".</summary>
        public static Dictionary<string, string> hostMap = new Dictionary<string, string>();

        /// <summary>Input.gyro.attitude.</summary>
        public static Quaternion gyroAttitude = Quaternion.identity;

        /// <summary>Seconds one Step advances by default.</summary>
        public const float frameTime = 1f / 30f;

        // Input for the coming frames (HostInput.cs): Touch(positions) puts fingers down at, or moves
        // them to, these screen pixels (origin bottom-left); Release() lifts them all; MouseDown/MouseDrag/
        // MouseUp(position) drive mouse button 0; PressKey(key) holds a key down for one frame.
        // The frame loop (HostLoop.cs): Step(dt) runs one frame; Reset() destroys every object and
        // clears all engine state (time, input, level, registrations back to their defaults).
        // The loop calls these input hooks at the start and the end of each frame and on Reset.
        static partial void InputFrameStart();
        static partial void InputFrameEnd();
        static partial void InputReset();
    }
}
