// Stand-in for the native Android activity that hosts Unity's player (what
// UnityPlayer.currentActivity answers through AndroidJavaObject.Call): it prints every call as
// "[android] method(arg, …)" and answers the getters from the host's own state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Example
{
    public class NativeActivity
    {
        /// <summary>The light-limits JSON getLightJson() answers (ArInteractions' default).</summary>
        public const string LightJson = "{\"environmentMin\":\"0\",\"environmentMax\":\"1\",\"mainLightMin\":\"0\",\"mainLightMax\":\"0.3\",\"hdrAdd\":\"1.6\",\"addThread\":\"0.5\",\"reflectionMax\":\"1\",\"hdrOrigin\":\"1.3\"}";

        /// <summary>What screenConfig() answers: the Unity view's rect "x|y|w|h" in screen fractions, y from the top.</summary>
        public string viewport;
        public string lightJson = LightJson;

        /// <summary>Every call received, in order: method and its arguments.</summary>
        public readonly List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();

        int pictureCount;

        public NativeActivity(string viewport)
        {
            this.viewport = viewport ?? "0|0.1|1|0.5625";
        }

        public object Call(string method, object[] args)
        {
            args = args ?? new object[0];
            calls.Add(new KeyValuePair<string, object[]>(method, args));
            string[] shown = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                shown[i] = Show(args[i]);
            }
            Host.output("android", method + "(" + string.Join(", ", shown) + ")");
            switch (method)
            {
                case "screenConfig":
                    return viewport;
                case "getLightJson":
                    return lightJson;
                case "getPictureName":
                    pictureCount++;
                    return "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture) + "_" + pictureCount;
                case "saveImagePath":
                    string dir = Path.Combine(Path.GetFullPath(Host.dataFolder), "pictures", args.Length > 0 && args[0] != null ? args[0].ToString() : string.Empty);
                    Directory.CreateDirectory(dir);
                    return dir;
                default:
                    return null;
            }
        }

        static string Show(object arg)
        {
            if (arg == null)
            {
                return "null";
            }
            if (arg is bool)
            {
                return (bool)arg ? "true" : "false";
            }
            if (arg is IFormattable)
            {
                return ((IFormattable)arg).ToString(null, CultureInfo.InvariantCulture);
            }
            if (arg is object[])
            {
                object[] items = (object[])arg;
                string[] shown = new string[items.Length];
                for (int i = 0; i < items.Length; i++)
                {
                    shown[i] = Show(items[i]);
                }
                return "[" + string.Join(", ", shown) + "]";
            }
            return arg.ToString();
        }
    }
}
