using UnityEngine;

/// <summary>
/// 灯光与阴影控制中心
/// Sits on the main directional light; its transform.forward is the light direction the shadows use.
/// </summary>
public class LightAndShadowController : MonoBehaviour
{
    private static LightAndShadowController _instance;

    public Light mainLight;
    /// <summary>
    /// Pivot above the light; the light is turned relative to it (moved with the plane in AR).
    /// </summary>
    public Transform SunCenter;
    public LightLimitValues lightLimits = new LightLimitValues();
    public SetCubemapController setCubemapController = new SetCubemapController();

    private float lightSliderValue = 0.5f;
    private float shadowIntensity = 0.2f;
    private float lastEnvironmentUpdate = -1f;
    /// <summary>
    /// Elevation of the light at the picker's rim; at the centre the light is straight overhead.
    /// </summary>
    private const float grazingElevation = 15f;

    #region Getter&Setter 属性读写器
    public static LightAndShadowController GetInstance
    {
        get { return _instance; }
    }

    public ShadowControllerNew currentShadowController { get; set; }
    #endregion

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Replaces the limits and re-applies the last slider value under them.
    /// </summary>
    public void SetLightData(LightLimitValues _values)
    {
        lightLimits = _values;
        OnSliderChangeLightIntensity(lightSliderValue);
    }

    /// <summary>
    /// 0..1 slider. Environment reaches its max at 0.5, the main light scales over the whole range,
    /// and above addThread the skybox exposure rises from hdrOrigin by up to hdrAdd.
    /// </summary>
    public void OnSliderChangeLightIntensity(float _value)
    {
        lightSliderValue = _value;
        LightLimitValues l = lightLimits;
        float env = l.environmentMin + (l.environmentMax - l.environmentMin) * Mathf.Clamp(_value, 0f, 0.5f) * 2;
        float main = l.mainLightMin + (l.mainLightMax - l.mainLightMin) * _value;

        if (_value > l.addThread)
        {
            RenderSettings.skybox.SetFloat("_Exposure", l.hdrOrigin + (_value - l.addThread) / (1f - l.addThread) * l.hdrAdd);
        }
        else
        {
            RenderSettings.skybox.SetFloat("_Exposure", l.hdrOrigin);
        }
        RenderSettings.reflectionIntensity = l.reflectionMax * _value;

        // The environment is recomputed at most every 0.1 s.
        if (Time.time - lastEnvironmentUpdate >= 0.1f)
        {
            lastEnvironmentUpdate = Time.time;
            DynamicGI.UpdateEnvironment();
        }

        ChangeLightIntensity(env, main);
    }

    public void ChangeLightIntensity(float _environment, float _mainLight)
    {
        RenderSettings.ambientIntensity = _environment;
        mainLight.intensity = _mainLight;
    }

    /// <summary>
    /// x: azimuth in degrees, counter-clockwise from +x; y: distance 0..1 from the picker centre.
    /// The shadow falls toward the azimuth (picker y is world z); the light is overhead at distance
    /// 0 and lowers linearly to grazingElevation at 1, so the shadow lengthens outward.
    /// </summary>
    public void ShadowPickerValueChanged(Vector2 _value)
    {
        float elevation = Mathf.Lerp(90f, grazingElevation, Mathf.Clamp01(_value.y));
        // Euler yaw is measured clockwise from +z, so azimuth a becomes 90 - a.
        Quaternion rot = Quaternion.Euler(elevation, 90f - _value.x, 0f);
        if (SunCenter != null)
        {
            rot = SunCenter.rotation * rot;
        }
        transform.rotation = rot;
    }

    #region 阴影
    public void ChangeShadowIntensity(float _intensity)
    {
        shadowIntensity = _intensity;
        if (currentShadowController != null)
        {
            currentShadowController.ChangeShadowIntensity(_intensity);
        }
    }

    public void ChangeShadowIntensityAR(float _intensity)
    {
        shadowIntensity = _intensity;
        if (currentShadowController != null)
        {
            currentShadowController.ChangeShadowIntensityAR(_intensity);
        }
    }

    public float GetCurrentShadowIntensity()
    {
        if (currentShadowController != null)
        {
            return currentShadowController.CurrentShadowIntensity;
        }
        return shadowIntensity;
    }

    public void ShowHideShadow(bool _isShow)
    {
        if (currentShadowController != null)
        {
            currentShadowController.ShowHideShadow(_isShow);
            currentShadowController.GetShadowProjector.GetComponent<Projector>().enabled = _isShow;
        }
    }
    #endregion

    #region 天空盒
    /// <summary>
    /// The background photo colours the ambient light and reflections through the front and top
    /// faces of the skybox cubemap.
    /// </summary>
    public void ChangeSkyBox(Texture2D _photo)
    {
        setCubemapController.SetCubMapFrontAndTop(_photo);
    }

    public void ChangeSkyBoxAR(Texture2D _sky)
    {
        setCubemapController.SetCubMapAllFaces(_sky);
    }
    #endregion
}
