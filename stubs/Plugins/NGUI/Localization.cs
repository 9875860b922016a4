// Stand-in for NGUI's Localization: key → text in the current language, read from the CSV text
// asset "Localization" (first row KEY,<language>,<language>…; fields may be quoted).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    static string[] mLanguages = new string[0];
    static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
    static bool mLoaded;
    static string mLanguage;

    /// <summary>The current language; the first one in the file until set.</summary>
    public static string language
    {
        // Until a language is set, this falls back to the file's first language, and a choice is
        // never saved, whereas NGUI reads and stores the language in PlayerPrefs.
        get
        {
            Load();
            if (string.IsNullOrEmpty(mLanguage) && mLanguages.Length > 0) mLanguage = mLanguages[0];
            return mLanguage;
        }
        set
        {
            Load();
            if (mLanguages.Length == 0 || System.Array.IndexOf(mLanguages, value) >= 0) mLanguage = value;
            else Debug.LogWarning("Localization: unknown language " + value);
        }
    }

    /// <summary>The text for key in the current language; the key itself when it is missing.</summary>
    public static string Get(string key)
    {
        if (key == null) return null;
        Load();
        string[] vals;
        if (!mDictionary.TryGetValue(key, out vals)) return key;
        int i = System.Array.IndexOf(mLanguages, language);
        if (i < 0) i = 0;
        return i < vals.Length ? vals[i] : key;
    }

    static void Load()
    {
        if (mLoaded) return;
        TextAsset asset = Resources.Load("Localization") as TextAsset;
        if (asset == null) return; // tried again on the next call
        mLoaded = true;
        List<List<string>> rows = ParseCsv(asset.text);
        if (rows.Count == 0) return;
        List<string> header = rows[0];
        mLanguages = header.GetRange(1, header.Count - 1).ToArray();
        for (int r = 1; r < rows.Count; r++)
        {
            List<string> row = rows[r];
            if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
            mDictionary[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
        }
    }

    static List<List<string>> ParseCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false, any = false;
        int i = 0;
        if (text.Length > 0 && text[0] == '\uFEFF') i = 1;
        for (; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else quoted = false;
                }
                else field.Append(c);
            }
            else if (c == '"') { quoted = true; any = true; }
            else if (c == ',') { row.Add(field.ToString()); field.Length = 0; any = true; }
            else if (c == '\r' || c == '\n')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                if (any || field.Length > 0) row.Add(field.ToString());
                if (row.Count > 0) rows.Add(row);
                row = new List<string>();
                field.Length = 0;
                any = false;
            }
            else { field.Append(c); any = true; }
        }
        if (any || field.Length > 0) row.Add(field.ToString());
        if (row.Count > 0) rows.Add(row);
        return rows;
    }
}
