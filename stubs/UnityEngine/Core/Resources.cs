// Stand-in for Unity's Resources and TextAsset: the host's placeholder prefabs, then files under <projectFolder>/src/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] m_bytes = new byte[0];

        public TextAsset() { }

        public string text
        {
            get
            {
                var b = m_bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        public override string ToString() { return text; }
    }

    public sealed class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly string[] ImageExt = { ".png", ".jpg", ".jpeg" };
        static readonly string[] TextExt = { ".txt", ".json", ".xml", ".bytes", ".csv", ".html", ".htm", ".yaml" };

        internal static void Clear()
        {
            foreach (var o in s_cache.Values) if (o is not null) o.m_destroyed = true;
            s_cache.Clear();
        }

        public static Object Load(string path)
        {
            if (path == null) return null;
            if (s_cache.TryGetValue(path, out var cached) && !Object.IsNull(cached)) return cached;
            Object result = null;
            if (Host.prefabs.TryGetValue(path, out var build)) result = Host.BuildAsset(build);
            else result = LoadFile(path);
            if (!(result is null)) s_cache[path] = result;
            return result;
        }

        /// <summary>
        /// Loads whatever asset the path resolves to and then casts it with as, so a path whose
        /// first match is of another type gives null; Unity's generic Load instead searches for an
        /// asset of type T at that path.
        /// </summary>
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        static Object LoadFile(string path)
        {
            var folder = Path.Combine(TagManager.ProjectFolder, "src", "Resources");
            var dir = Path.GetDirectoryName(Path.Combine(folder, path));
            var stem = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (var file in Directory.GetFiles(dir))
            {
                if (!string.Equals(Path.GetFileNameWithoutExtension(file), stem, StringComparison.OrdinalIgnoreCase)) continue;
                var ext = Path.GetExtension(file).ToLowerInvariant();
                if (Array.IndexOf(ImageExt, ext) >= 0)
                {
                    return Host.BuildAsset(() =>
                    {
                        var tex = new Texture2D(2, 2);
                        tex.LoadImage(File.ReadAllBytes(file));
                        tex.name = Path.GetFileNameWithoutExtension(file);
                        return tex;
                    });
                }
                if (Array.IndexOf(TextExt, ext) >= 0)
                {
                    return Host.BuildAsset(() => new TextAsset { m_bytes = File.ReadAllBytes(file), name = Path.GetFileNameWithoutExtension(file) });
                }
            }
            return null;
        }

        /// <summary>
        /// Unloads nothing in this stub and returns a new operation object, whereas Unity frees
        /// assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
