/*
 * Checks the light and shadow controller through messages to PlantformInteractions: the stored
 * limits, the intensity slider, the direction picker, the shadow strength and the mesh of the
 * direction shadow. StartWithCharacter sets up a fixed order: the edit level with its photo, the
 * shadow mode, a loaded character, and then the limits in Limits. The expected numbers below are
 * derived from those limits. Render settings are read back through the inspect command and parsed
 * with the invariant culture, so a decimal point parses on any locale.
 */
using UnityEngine;
using Xunit;

public class LightTests : SceneTest
{
    const string P = "send PlantformInteractions ";
    /// <summary>
    /// The slider checks use mainLightMax 0.4, addThread 0.5 and hdrAdd 1.2 from these limits.
    /// </summary>
    const string Limits = "{\"environmentMin\":\"0.1\",\"environmentMax\":\"0.9\",\"mainLightMin\":\"0\",\"mainLightMax\":\"0.4\",\"hdrAdd\":\"1.2\",\"addThread\":\"0.5\",\"reflectionMax\":\"1\"}";

    static LightAndShadowController Hub { get { return LightAndShadowController.GetInstance; } }
    float Exposure { get { return Render("skybox._Exposure"); } }
    float Ambient { get { return Render("ambientIntensity"); } }

    float Render(string member)
    {
        return float.Parse(Return("inspect RenderSettings " + member), System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The shadow mode is sent before the character loads. WithoutRealDirectionTheShadowStaysPlain
    /// shows that turning it on afterwards leaves the existing mesh as it is.
    /// </summary>
    void StartWithCharacter(string realDirection = "true")
    {
        StartEdit();
        Run(P + "SetUseRealDirectionShadow " + realDirection);
        AddCharacter("c1");
        Run(P + "SetLightData " + Limits);
    }

    [Fact]
    public void SetLightDataStoresLimitsAndKeepsThemOnBadJson()
    {
        StartEdit();
        Run(P + "SetLightData " + Limits);
        Assert.True(Saw("_data.environmentMin=0.1") && Saw("_data.reflectionMax=1"));
        Assert.Equal(0.9f, Hub.lightLimits.environmentMax);
        // A second SetLightData replaces the limits instead of merging them: the absent
        // environmentMax comes back as 1.
        Run(P + "SetLightData {\"mainLightMax\":\"0.8\"}");
        Assert.Equal(0.8f, Hub.lightLimits.mainLightMax);
        Assert.Equal(1f, Hub.lightLimits.environmentMax);
        // Text that is not JSON is logged as an error, and the earlier limits stay.
        Run(P + "SetLightData not json");
        Assert.True(Saw("[error] SetLightData: _value = not json"));
        Assert.Equal(0.8f, Hub.lightLimits.mainLightMax);
    }

    [Fact]
    public void SliderSetsAmbientMainLightAndExposure()
    {
        StartWithCharacter();
        // The main light is slider × mainLightMax: 0.25 × 0.4 = 0.1, and later 0.8 × 0.4 = 0.32.
        // Below addThread 0.5 the exposure stays at 1.3.
        Run(P + "OnSliderChangeLightIntensity 0.25");
        Assert.Equal(0.5f, Ambient, 4);
        Assert.Equal(0.1f, Hub.mainLight.intensity, 4);
        Assert.Equal(1.3f, Exposure, 4);
        Run(P + "OnSliderChangeLightIntensity 0.8");
        Assert.Equal(0.9f, Ambient, 4);
        Assert.Equal(0.32f, Hub.mainLight.intensity, 4);
        // Above addThread the exposure gains hdrAdd in proportion: 1.3 + (0.8 − 0.5) / 0.5 × 1.2 =
        // 2.02.
        Assert.Equal(1.3f + 0.3f / 0.5f * 1.2f, Exposure, 4);
        Assert.Equal("0.8", Return(P + "GetSliderValue_LightIntensity"));

        Run(P + "ChangeLightIntensity {\"environment\":\"0.5\",\"mainLight\":\"0.2\"}");
        Assert.Equal(0.5f, Ambient, 4);
        Assert.Equal(0.2f, Hub.mainLight.intensity, 4);
        // Bad JSON does not keep the previous 0.5 and 0.2; the checks expect ambient 0.7 and main
        // light 0.1 instead.
        Run(P + "ChangeLightIntensity bad");
        Assert.Equal(0.7f, Ambient, 4);
        Assert.Equal(0.1f, Hub.mainLight.intensity, 4);
        Run(P + "SetEnvironmentExposure 1.5");
        Assert.Equal(1.5f, Exposure);
    }

    [Fact]
    public void PickerTurnsTheLightAndTheProjectorFollows()
    {
        StartWithCharacter();
        Transform projector = Hub.currentShadowController.GetShadowProjector.transform;
        // Yaw follows the direction of the point: (0.5, 0.5) gives 45° and (−0.5, −0.5) gives
        // 225°. Pitch is 90° minus 75° times the point's length: 90 − 75 × 0.707 ≈ 36.97°. Two
        // frames let the projector follow the light's forward.
        Run(P + "ShadowPickerValueChanged 0.5|0.5", "frames 2");
        Assert.Equal(45f, Hub.transform.eulerAngles.y, 2);
        Assert.Equal(90f - 75f * Mathf.Sqrt(0.5f), Hub.transform.eulerAngles.x, 2);
        Assert.True(Vector3.Angle(Hub.transform.forward, projector.forward) < 0.1f);
        Run(P + "ShadowPickerValueChanged -0.5|-0.5", "frames 2");
        Assert.Equal(225f, Hub.transform.eulerAngles.y, 2);
        Assert.True(Vector3.Angle(Hub.transform.forward, projector.forward) < 0.1f);
        Assert.Equal("-0.5|-0.5", Return(P + "GetSliderValue_LightDirection"));
        Quaternion before = Hub.transform.rotation;
        // A value without the | separator is logged, and the rotation stays as it was.
        Run(P + "ShadowPickerValueChanged 0.5");
        Assert.True(Saw("[error] _value error: 0.5"));
        Assert.Equal(before, Hub.transform.rotation);
    }

    [Fact]
    public void ShadowStrengthSetsColourAndSoftness()
    {
        StartWithCharacter();
        DynamicShadowProjector.ShadowTextureRenderer shadow = Hub.currentShadowController.GetShadowProjector.GetComponent<DynamicShadowProjector.ShadowTextureRenderer>();
        Projector projector = shadow.GetComponent<Projector>();
        // Half a second in, the projector takes its size widened by the softness (1 + 3 * blur / 6).
        Run("wait 1");
        float side = CCharacter.CurrentControlled.characterBounds.GetMaxScaleSide;
        Assert.Equal(side * 0.71f * (1 + shadow.blurSize / 2), projector.orthographicSize, 3);
        float size = projector.orthographicSize;
        // These checks match a blur of 6 × (1 − strength): 0.6 gives 2.4, and the fallback 0.5
        // gives 3. The new blur also changes the projector size.
        Run(P + "ChangeShadowIntensity 0.6");
        Assert.Equal(0.1f, shadow.shadowColor.r, 4);
        Assert.Equal(2.4f, shadow.blurSize, 4);
        Assert.NotEqual(size, projector.orthographicSize);
        Assert.Equal("0.6", Return(P + "GetSliderValue_ShadowIntensity"));
        // An unparsable strength is logged and resets the strength to 0.5, dropping the earlier
        // 0.6.
        Run(P + "ChangeShadowIntensity abc");
        Assert.True(Saw("[error] value error, _shadowStrength = abc"));
        Assert.Equal("0.5", Return(P + "GetSliderValue_ShadowIntensity"));
        Assert.Equal(3f, shadow.blurSize, 4);
    }

    [Fact]
    public void RealDirectionShadowStretchesWithElevation()
    {
        StartWithCharacter();
        RealDirectionShadow real = Hub.currentShadowController.shadowPlane_simple.GetComponent<RealDirectionShadow>();
        Mesh mesh = real.GetComponent<MeshFilter>().mesh;
        // A point near the centre keeps the light high: length 0.14 gives pitch ≈ 79.4°. The point
        // at −0.7|−0.7 has length 0.99 and gives pitch ≈ 15.8°, so the shadow's vertex 5 must
        // reach more than a unit further out.
        Run(P + "ShadowPickerValueChanged 0.1|0.1", "frames 2");
        float high = mesh.vertices[5].x;
        Run(P + "ShadowPickerValueChanged -0.7|-0.7", "frames 2");
        Assert.True(Mathf.Abs(mesh.vertices[5].x) > Mathf.Abs(high) + 1f);
    }

    [Fact]
    public void WithoutRealDirectionTheShadowStaysPlain()
    {
        StartWithCharacter("false");
        Mesh mesh = Hub.currentShadowController.shadowPlane_simple.GetComponent<MeshFilter>().mesh;
        // Mesh.vertices returns a copy, so before keeps the old positions while the mesh changes.
        Vector3[] before = mesh.vertices;
        // Real direction is switched on only after the picker has moved, and the plain mesh must
        // stay unchanged.
        Run(P + "ShadowPickerValueChanged -0.7|-0.7", "frames 2", P + "SetUseRealDirectionShadow true");
        Assert.Equal(before, mesh.vertices);
    }
}
