// Stand-in for Unity's tag and layer settings: reads <projectFolder>/ProjectSettings/TagManager.asset; LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    internal static class TagManager
    {
        static readonly string[] BuiltinTags = { "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController" };
        static List<string> s_tags;
        static string[] s_layers;
        static string s_projectFolder;

        internal static void Clear() { s_tags = null; s_layers = null; s_projectFolder = null; }

        internal static string ProjectFolder
        {
            get
            {
                if (!string.IsNullOrEmpty(Host.projectFolder)) return Host.projectFolder;
                if (s_projectFolder == null)
                    s_projectFolder = Search(Directory.GetCurrentDirectory()) ?? Search(AppContext.BaseDirectory) ?? "";
                return s_projectFolder;
            }
        }

        static string Search(string dir)
        {
            for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "ProjectSettings", "TagManager.asset"))) return d.FullName;
            return null;
        }

        static void Load()
        {
            if (s_tags != null) return;
            s_tags = new List<string>(BuiltinTags);
            s_layers = new string[32];
            s_layers[0] = "Default"; s_layers[1] = "TransparentFX"; s_layers[2] = "Ignore Raycast"; s_layers[4] = "Water"; s_layers[5] = "UI";
            var file = Path.Combine(ProjectFolder, "ProjectSettings", "TagManager.asset");
            if (!File.Exists(file)) return;
            string section = null;
            int layer = 0;
            var old = new Regex(@"^\s*(Builtin|User) Layer (\d+):\s*(.*)$");
            foreach (var raw in File.ReadAllLines(file))
            {
                var line = raw.TrimEnd();
                var m = old.Match(line);
                if (m.Success)
                {
                    int i = int.Parse(m.Groups[2].Value);
                    if (i >= 0 && i < 32) s_layers[i] = m.Groups[3].Value.Trim();
                    continue;
                }
                var trimmed = line.Trim();
                if (trimmed.StartsWith("-"))
                {
                    string item = trimmed.Substring(1).Trim();
                    if (section == "tags") { if (item.Length > 0 && !s_tags.Contains(item)) s_tags.Add(item); }
                    else if (section == "layers") { if (layer < 32) s_layers[layer] = item; layer++; }
                    continue;
                }
                if (trimmed == "tags:") section = "tags";
                else if (trimmed == "layers:") { section = "layers"; layer = 0; }
                else if (trimmed.EndsWith(":") || trimmed.Contains(": ")) section = null;
            }
        }

        internal static bool IsTag(string tag) { Load(); return tag != null && s_tags.Contains(tag); }

        internal static int NameToLayer(string name)
        {
            Load();
            if (string.IsNullOrEmpty(name)) return -1;
            return Array.IndexOf(s_layers, name);
        }
    }

    public struct LayerMask
    {
        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        public static int NameToLayer(string layerName) { return TagManager.NameToLayer(layerName); }
    }
}
