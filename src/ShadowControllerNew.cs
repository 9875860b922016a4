/*
 * Manages one character's shadow. Init finds the ShadowProjectorTool on the given projector, sets
 * it up with the target and the LightAndShadowController's transform, and applies the stored
 * intensity. Each frame this object copies the target's position and rotation. Intensity changes
 * are passed on to the projector tool, and a separate simple shadow plane can be set up, shown or
 * hidden.
 */
using DynamicShadowProjector;
using UnityEngine;

/// <summary>
/// 每个角色的实时阴影管理
/// </summary>
public class ShadowControllerNew : MonoBehaviour
{
    public GameObject shadowPlane_simple;

    private ShadowProjectorTool shadowProjector;
    public Transform parent;
    private float currentShadowIntensity = 0.2f;

    #region Getter&Setter 属性读写器
    public ShadowProjectorTool GetShadowProjector
    {
        get { return shadowProjector; }
    }

    public float CurrentShadowIntensity
    {
        get { return currentShadowIntensity; }
    }

    #endregion

    void Start()
    {
    }

    public void ChangeShadowIntensity(float _intensity)
    {
        this.currentShadowIntensity = _intensity;
        // An intensity of 0.2 becomes projector intensity 0.3 (clamped to 1 there) and softness
        // 0.8, so stronger shadows are also sharper.
        shadowProjector.ChangeShadowIntensity(_intensity * 1.5f);
        shadowProjector.ChangeShadowSoftness(1f - _intensity);
    }
    
    public void ChangeShadowIntensityAR(float _intensity)
    {
        shadowProjector.ChangeShadowIntensityAR(_intensity);
        shadowProjector.ChangeShadowSoftness(1f - _intensity);
    }

    void Update()
    {
        transform.position = parent.position;
        transform.rotation = parent.rotation;
    }

    public void UpdateThisLayer()
    {
    }

    public void Init(Transform _target, Transform _projector)
    {
        shadowProjector = _projector.GetComponent<ShadowProjectorTool>();
        shadowProjector.Init(_target, LightAndShadowController.GetInstance.transform);
        this.parent = _target;
        // This must run after shadowProjector is assigned, since ChangeShadowIntensity calls into
        // it, and Update also needs parent to be set here.
        ChangeShadowIntensity(currentShadowIntensity);
    }

    public void InitShadowDirection(bool hasRealDir, float scale)
    {
        shadowPlane_simple.GetComponent<RealDirectionShadow>().Init(parent, hasRealDir, scale);
    }

    public Texture GetShadowTexture()
    {
        var textureRenderer = shadowProjector.GetComponent<ShadowTextureRenderer>();
        return textureRenderer.shadowTexture;
    }

    public void ShowHideShadow(bool isShow)
    {
        shadowPlane_simple.GetComponent<Renderer>().enabled = isShow;
    }
}
