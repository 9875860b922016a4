// Base of the tests: starts a level through the example's Player, as the start command does, and
// keeps every output line; the engine is static, so tests run one at a time and reset it after.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
    protected readonly List<string> lines = new List<string>();
    protected readonly string data = Path.Combine(Path.GetTempPath(), "scenetest-" + Guid.NewGuid().ToString("N"));
    protected Player player;

    // The engine finds ProjectSettings and src/Resources from the working folder: the repo.
    static SceneTest() { Directory.SetCurrentDirectory(Repo()); }

    static string Repo([CallerFilePath] string file = "") { return Path.GetDirectoryName(Path.GetDirectoryName(file)); }

    protected void Start(string level, params string[] args)
    {
        Host.output = (kind, text) => lines.Add("[" + kind + "] " + text);
        player = new Player(new[] { "--level", level, "--data", data }.Concat(args).ToArray());
        player.Start();
    }

    /// <summary>Runs commands and returns the lines they printed.</summary>
    protected List<string> Run(params string[] commands)
    {
        int from = lines.Count;
        foreach (string c in commands)
        {
            player.Run(c);
        }
        return lines.Skip(from).ToList();
    }

    /// <summary>Level 1 (Android) with its photo (data/Data/1.png, 640x480) loaded.</summary>
    protected void StartEdit(params string[] args)
    {
        Start("1", args);
        Run("frames 3", "send PlantformInteractions SelectAPicture file://" + Application.dataPath + "/1.png", "frames 5");
    }

    /// <summary>The character JSON of the placeholder bundle; extra is more "key":value pairs.</summary>
    protected string CharacterJson(string id, string serie = "s1", string extra = null)
    {
        return "{\"mPath\":\"file://" + Application.streamingAssetsPath + "/asset_u3d.assetbundle\",\"mSerieID\":\"" + serie
            + "\",\"mCharacterID\":\"" + id + "\",\"mSelectPose\":\"pose1\",\"mSelectFace\":\"face1\","
            + "\"mPoseList\":[\"pose1\",\"pose2\"],\"mFaceList\":[\"face1\",\"face2\"]" + (extra == null ? "" : "," + extra) + "}";
    }

    /// <summary>Adds a character in state 3D角色 and waits for it to load.</summary>
    protected void AddCharacter(string id, string serie = "s1", string extra = null)
    {
        Run("send PlantformInteractions OnClickTabBtn 3D角色", "send PlantformInteractions OnClickACharacter " + CharacterJson(id, serie, extra), "frames 10");
    }

    /// <summary>Writes an image of one colour into the data folder (JPG by the name, else PNG); its path.</summary>
    protected string Image(string name, int width, int height, Color color)
    {
        Texture2D t = new Texture2D(width, height);
        t.SetPixels(Enumerable.Repeat(color, width * height).ToArray());
        string path = Path.Combine(data, name);
        File.WriteAllBytes(path, name.EndsWith(".jpg") ? t.EncodeToJPG() : t.EncodeToPNG());
        return path;
    }

    /// <summary>What a send printed as [return].</summary>
    protected string Return(string command)
    {
        return Run(command).Last(l => l.StartsWith("[return]")).Substring(9);
    }

    protected bool Saw(string text)
    {
        return lines.Any(l => l.Contains(text));
    }

    protected static GameObject Find(string name)
    {
        return Player.FindAny(name);
    }

    protected static T Find<T>(string name) where T : Component
    {
        return Player.FindAny(name).GetComponent<T>();
    }

    public void Dispose()
    {
        Host.Reset();
        Localization.language = "English";
        try { Directory.Delete(data, true); } catch (IOException) { }
    }
}
