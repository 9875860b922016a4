using UnityEngine;

/// <summary>
/// 天空盒立方体贴图写入
/// Writes textures into a cubemap that it puts in the skybox material's _Tex, and sets the
/// skybox exposure. The cubemap is made on first use.
/// </summary>
[System.Serializable]
public class SetCubemapController
{
    private const int cubemapSize = 128;

    private Cubemap cubemap;

    public void SetExporsure(float _value)
    {
        RenderSettings.skybox.SetFloat("_Exposure", _value);
        DynamicGI.UpdateEnvironment();
    }

    public void SetCubMapFrontAndTop(string _textureName)
    {
        SetCubMapFrontAndTop(Resources.Load<Texture2D>(_textureName));
    }

    public void SetCubMapFrontAndTop(Texture2D _tex)
    {
        SetFaces(_tex, new CubemapFace[] { CubemapFace.PositiveZ, CubemapFace.PositiveY });
    }

    public void SetCubMapAllFaces(Texture2D _tex)
    {
        SetFaces(_tex, new CubemapFace[] { CubemapFace.PositiveX, CubemapFace.NegativeX, CubemapFace.PositiveY,
            CubemapFace.NegativeY, CubemapFace.PositiveZ, CubemapFace.NegativeZ });
    }

    private void SetFaces(Texture2D _tex, CubemapFace[] _faces)
    {
        if (cubemap == null)
        {
            cubemap = new Cubemap(cubemapSize, TextureFormat.RGB24, false);
            RenderSettings.skybox.SetTexture("_Tex", cubemap);
        }

        // Nearest-pixel resize to the face size. Cubemap faces run top row first, so rows are
        // read from the top of the texture down.
        Color[] source = _tex.GetPixels();
        Color[] face = new Color[cubemapSize * cubemapSize];
        for (int y = 0; y < cubemapSize; y++)
        {
            int sy = (cubemapSize - 1 - y) * _tex.height / cubemapSize;
            for (int x = 0; x < cubemapSize; x++)
            {
                face[y * cubemapSize + x] = source[sy * _tex.width + x * _tex.width / cubemapSize];
            }
        }
        foreach (CubemapFace f in _faces)
        {
            cubemap.SetPixels(face, f);
        }
        cubemap.Apply();
        DynamicGI.UpdateEnvironment();
    }
}
