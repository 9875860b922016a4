/*
 * Drives a projector that casts one character's dynamic shadow along the main light. Init creates
 * a new shadow material, points the draw target at the character, parents the projector to the
 * character and stores the light. Each frame the projector is aimed along the light and centred on
 * the character's bounds after they are flattened onto a plane, and its base orthographic size is
 * recomputed from those bounds. Intensity sets the renderer's shadow color, while softness sets
 * the blur and widens the projector size.
 */
using DynamicShadowProjector;
using UnityEngine;

/// <summary>
/// 阴影投射物控制类
/// </summary>
public class ShadowProjectorTool : MonoBehaviour
{
    public Transform mainLight;
    public Transform shadowTarget;
    public Transform shadowProjecter;
    private ShadowTextureRenderer shadowRender;
    private float intensity;
    private float shadowSoftness;
    private Vector3[] pointsOnPlane;

    private float caculatedOrthographicSize = 1;

    #region Getter&Setter 属性读写器
    public float GetIntensity
    {
        get { return intensity; }
    }
    #endregion

    #region Unity钩子函数
    // Use this for initialization
    void Start()
    {
        // Applies the computed size and the stored softness once, half a second after Start.
        Invoke("InitOrthographicSize", 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        // Direction is set first, then size; both read shadowTarget, and direction also reads
        // mainLight, so Init must have run before the first frame.
        UpdateShadowDirection();
        CaculateOrthographicSize();
    }
    #endregion

    /// <summary>
    /// 初始化阴影
    /// </summary>
    /// <param name="_target"></param>
    /// <param name="_mainLight"></param>
    public void Init(Transform _target, Transform _mainLight)
    {
        Material shadowMat = new Material(Shader.Find("DynamicShadowProjector/Projector/Dynamic/Mipmapped Shadow"));
        GetComponent<Projector>().material = shadowMat;

        shadowTarget = _target;
        gameObject.GetComponent<DynamicShadowProjector.DrawTargetObject>().target = shadowTarget;
        shadowProjecter = transform;
        shadowRender = gameObject.GetComponent<ShadowTextureRenderer>();
        shadowProjecter.parent = _target;
        mainLight = _mainLight;
    }

    /// <summary>
    /// 更新阴影方向
    /// </summary>
    public void UpdateShadowDirection()
    {
        // The projector faces the same way as the light, so the shadow falls along the light
        // direction.
        shadowProjecter.forward = mainLight.forward;
        var characterBounds = shadowTarget.GetComponent<CCharacter>().characterBounds;

        if (pointsOnPlane == null)
        {
            pointsOnPlane = new Vector3[8];
        }

        var average = Vector3.zero;
        // The base point is two units back from the target toward the light, and each bound corner
        // is projected onto the plane through it that is perpendicular to the light.
        var pointBase = shadowTarget.position - (mainLight.forward * 2);
        pointsOnPlane[0] = Vector3.ProjectOnPlane(characterBounds.posLeftTop - pointBase,
            shadowProjecter.forward) + pointBase;
        pointsOnPlane[1] = Vector3.ProjectOnPlane(characterBounds.posLeftTop2 - pointBase,
            shadowProjecter.forward) + pointBase;
        pointsOnPlane[2] = Vector3.ProjectOnPlane(characterBounds.posLeftBottom - pointBase,
            shadowProjecter.forward) + pointBase;
        pointsOnPlane[3] = Vector3.ProjectOnPlane(characterBounds.posLeftBottom2 - pointBase,
            shadowProjecter.forward) + pointBase;
        pointsOnPlane[4] = Vector3.ProjectOnPlane(characterBounds.posRightTop - pointBase,
            shadowProjecter.forward) + pointBase;
        pointsOnPlane[5] = Vector3.ProjectOnPlane(characterBounds.posRightTop2 - pointBase,
            shadowProjecter.forward) + pointBase;
        pointsOnPlane[6] = Vector3.ProjectOnPlane(characterBounds.PosRightBottom - pointBase,
            shadowProjecter.forward) + pointBase;
        pointsOnPlane[7] = Vector3.ProjectOnPlane(characterBounds.PosRightBottom2 - pointBase,
            shadowProjecter.forward) + pointBase;

        for (int i = 0; i < 8; i++)
        {
            average += pointsOnPlane[i];
        }
        // The centre of the eight projected corners places the projector over the middle of the
        // character as seen from the light.
        shadowProjecter.position = average / 8;
    }

    /// <summary>
    /// 改变阴影浓度
    /// </summary>
    /// <param name="_value"></param>
    public void ChangeShadowIntensity(float _value)
    {
        intensity = Mathf.Clamp(_value, 0f, 1f);
        // Scales every channel, alpha included: an intensity of 0.3 gives (0.7, 0.7, 0.7, 0.7).
        shadowRender.shadowColor = Color.white * (1 - intensity);
    }

    /// <summary>
    /// 改变AR预览浓度
    /// </summary>
    /// <param name="_value"></param>
    public void ChangeShadowIntensityAR(float _value)
    {
        intensity = Mathf.Clamp(_value, 0f, 1f);
        // In AR the color is black with alpha equal to intensity, so 0.4 gives (0, 0, 0, 0.4).
        shadowRender.shadowColor = Color.black * intensity;
    }

    /// <summary>
    /// 改变阴影软硬
    /// </summary>
    /// <param name="_value"></param>
    public void ChangeShadowSoftness(float _value)
    {
        shadowSoftness = _value;
        _value = Mathf.Clamp(_value, 0f, 1f);
        shadowRender.blurSize = _value * 6;
        // Blur runs from 0 to 6, and the widening steps up by band: 0.05 gives 1.05x, 0.2 gives
        // 1.4x and 0.8 gives 3.4x the base size.
        if (_value < 0.1f)
        {
            GetComponent<Projector>().orthographicSize = (caculatedOrthographicSize) * (1f + _value);
        }
        else if (_value >= 0.1f && _value < 0.3)
        {
            GetComponent<Projector>().orthographicSize = (caculatedOrthographicSize) * (1f + _value * 2);
        }
        else
        {
            GetComponent<Projector>().orthographicSize = (caculatedOrthographicSize) * (1f + _value * 3);
        }
    }

    /// <summary>
    /// 初始化阴影宽度
    /// </summary>
    void InitOrthographicSize()
    {
        // Applies the base size, widened by the stored softness.
        this.CaculateOrthographicSize();
        this.ChangeShadowSoftness(shadowSoftness);
    }

    /// <summary>
    /// 刷新阴影宽度
    /// </summary>
    public void UpdateOrthographicSize()
    {
        this.CaculateOrthographicSize();
        // Call this after the character's bounds change; the recomputed base size is widened again
        // by the stored softness.
        this.ChangeShadowSoftness(shadowSoftness);
    }

    /// <summary>
    /// 计算阴影宽度
    /// </summary>
    public void CaculateOrthographicSize()
    {
        var character = shadowTarget.GetComponent<CCharacter>();
        if (character)
        {
            var diagonalFactor = 1.42f; // sqrt(2)
            // The largest bounds side times about the square root of two, halved, so the half-size
            // covers the diagonal of a square with that side.
            caculatedOrthographicSize = character.characterBounds.GetMaxScaleSide * diagonalFactor * 0.5f;
        }
        else
        {
            Debug.LogError("CCharacter is null");
        }
    }
}
