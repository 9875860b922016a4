// Stand-in for Unity's Material and Shader: a material holds its shader and named properties; Shader.Find gives a shader of that name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name gives a shader here, made and cached on first request, unlike Unity, whose
        /// Shader.Find gives null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s) || s == null)
            {
                s = Host.BuildAsset(() => new Shader { name = name });
                s_Shaders[name] = s;
            }
            return s;
        }

        internal static void Clear() { s_Shaders.Clear(); }
    }

    public class Material : Object
    {
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            name = shader != null ? shader.name : "";
            m_Colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            if (source == null) { m_Colors["_Color"] = Color.white; return; }
            name = source.name;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public float GetFloat(string name) { float v; return m_Floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public Color GetColor(string name) { Color v; return m_Colors.TryGetValue(name, out v) ? v : new Color(0, 0, 0, 0); }
        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public Texture GetTexture(string name) { Texture v; return m_Textures.TryGetValue(name, out v) ? v : null; }
        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
    }
}
