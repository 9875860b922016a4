// Stand-in for Unity's Font and CharacterInfo: dynamic fonts by name with plain fixed glyph metrics (no rasterising);
// the OS fonts are the font files in the machine's font folders, named by their file names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public int advance;
        public int minX, maxX, minY, maxY;
        public Vector2 uvBottomLeft, uvBottomRight, uvTopLeft, uvTopRight;
    }

    public class Font : Object
    {
        public static event Action<Font> textureRebuilt;

        Material m_Material;
        readonly HashSet<char> m_Requested = new HashSet<char>();

        public Font(string name) { this.name = name; }

        public int fontSize { get; internal set; }

        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material(Shader.Find("GUI/Text Shader")) { name = "Font Material" };
                    m_Material.mainTexture = new Texture2D(256, 256, TextureFormat.Alpha8, false) { name = "Font Texture" };
                }
                return m_Material;
            }
            set { m_Material = value; }
        }

        // SpecialFolder.Fonts is ~/.fonts on Linux, ~/Library/Fonts on macOS and the Windows Fonts folder.
        public static string[] GetOSInstalledFontNames()
        {
            string[] folders = { "/usr/share/fonts", "/usr/local/share/fonts", "/Library/Fonts", "/System/Library/Fonts", Environment.GetFolderPath(Environment.SpecialFolder.Fonts) };
            return folders.Where(Directory.Exists)
                .SelectMany(f => Directory.EnumerateFiles(f, "*", new EnumerationOptions { RecurseSubdirectories = true }))
                .Where(f => new[] { ".ttf", ".otf", ".ttc" }.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .Select(Path.GetFileNameWithoutExtension).Distinct().OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        public static Font CreateDynamicFontFromOSFont(string fontname, int size)
        {
            return new Font(fontname) { fontSize = size };
        }

        public void RequestCharactersInTexture(string characters) { RequestCharactersInTexture(characters, 0, FontStyle.Normal); }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style)
        {
            if (characters == null) return;
            // Only records the characters and ignores size and style; nothing is drawn into the
            // texture and textureRebuilt is never raised, whereas Unity renders the glyphs and
            // raises textureRebuilt when it rebuilds the font texture.
            foreach (char c in characters) m_Requested.Add(c);
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info) { return GetCharacterInfo(ch, out info, 0, FontStyle.Normal); }

        // Plain metrics: every glyph is a 0.6 em wide, 0.7 em high box on the baseline; UVs are a cell of a 16x16 grid.
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            int s = size > 0 ? size : (fontSize > 0 ? fontSize : 16);
            int adv = ch == ' ' ? Mathf.RoundToInt(s * 0.3f) : Mathf.RoundToInt(s * 0.6f);
            float cell = 1f / 16f;
            float u = (ch % 16) * cell, v = ((ch / 16) % 16) * cell;
            info = new CharacterInfo
            {
                index = ch, size = s, style = style, advance = adv,
                minX = 0, maxX = ch == ' ' ? 0 : adv, minY = 0, maxY = ch == ' ' ? 0 : Mathf.RoundToInt(s * 0.7f),
                uvBottomLeft = new Vector2(u, v), uvBottomRight = new Vector2(u + cell, v),
                uvTopLeft = new Vector2(u, v + cell), uvTopRight = new Vector2(u + cell, v + cell),
            };
            // Gives true for every character, even one never requested, unlike Unity, which gives
            // false until RequestCharactersInTexture has put it in the texture.
            return true;
        }

        internal static void Reset() { textureRebuilt = null; }
    }
}
