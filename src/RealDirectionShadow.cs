/*
 * Reshapes a flat shadow mesh so it stretches away from a light source. Init must run first.
 * Without a real direction it writes fixed vertex offsets once and stops; otherwise it records the
 * mesh's base x positions and the offsets derived from them. Each FixedUpdate then turns the
 * shadow to face away from the light along the ground and moves four vertices according to how low
 * the light is.
 */
using UnityEngine;

public class RealDirectionShadow : MonoBehaviour
{
    public Transform mainLight;

    public Vector3[] vertices;

    private float backOffset;
    private float frontOffset;
    private float pointDisOriginShort = 0.5f;
    private float pointDisOriginLong = 0.5f;
    private float originDis = 0.635f;

    private bool hasRealDirection;

    private float angle;

    private Transform RelativeTrans;

    void Start()
    {
    }

    public void Init(Transform _relaTrans,bool _hasRealDirection, float _shadowScaleEffect)
    {
        hasRealDirection = _hasRealDirection;
        RelativeTrans = _relaTrans;

        if (!hasRealDirection)
        {
            // Vertices 0, 2, 4 and 5 are indexed, so the mesh needs at least six vertices; reading
            // MeshFilter.mesh gives this object its own mesh copy.
            Mesh msh = GetComponent<MeshFilter>().mesh;
            vertices = msh.vertices;
            vertices[0] = new Vector3(originDis, vertices[0].y, vertices[0].z);
            vertices[2] = new Vector3(originDis, vertices[2].y, vertices[2].z);
            vertices[4] = new Vector3(-1 * originDis, vertices[4].y, vertices[4].z);
            vertices[5] = new Vector3(-1 * originDis, vertices[5].y, vertices[5].z);
            UpdateMesh();
            return;
        }
        transform.localScale = Vector3.one * _shadowScaleEffect;
        if (mainLight == null)
        {
            mainLight = LightAndShadowController.GetInstance.transform;
        }
        Mesh m = GetComponent<MeshFilter>().mesh;
        vertices = m.vertices;
        foreach (var item in vertices)
        {
            Debug.Log(item.x + " ,  " + item.z);
        }
        pointDisOriginShort = vertices[0].x;
        pointDisOriginLong = vertices[5].x;
        // Vertex 5 gives the long side's base and vertex 0 the short side's; at grazing light the
        // far side grows by five times its base and the near side shrinks by a fifth.
        backOffset = 5 * pointDisOriginLong;
        frontOffset = 0.2f * pointDisOriginShort;
    }

    void FixedUpdate()
    {
        if (!hasRealDirection || RelativeTrans == null || mainLight == null)
        {
            return;
        }

        Vector3 lightOnGround = Vector3.ProjectOnPlane(mainLight.forward, transform.up);

        // The angle between the light and its ground projection is 0 for light skimming the
        // surface and 90 for light straight down.
        angle = Vector3.Angle(lightOnGround, mainLight.forward);

        Vector3 shadowDir = -1 * lightOnGround.normalized;
        var tangent = Vector3.Cross(shadowDir, RelativeTrans.up).normalized;
        transform.rotation = Quaternion.LookRotation(tangent, RelativeTrans.up);

        // grazing runs from 1 at grazing light to 0 at overhead light. At 45°, 0.5 gives a short side
        // of 0.5-0.1*0.5=0.45 and a long side of 0.5+2.5*0.5=1.75.
        float grazing = (1 - angle / 90f);

        float DistanceShort = pointDisOriginShort - frontOffset * grazing;

        float DistanceLong = pointDisOriginLong + backOffset * grazing;

        vertices[0] = new Vector3(DistanceShort, vertices[0].y, vertices[0].z);
        vertices[2] = new Vector3(DistanceShort, vertices[2].y, vertices[2].z);
        vertices[4] = new Vector3(DistanceLong, vertices[4].y, vertices[4].z);
        vertices[5] = new Vector3(DistanceLong, vertices[5].y, vertices[5].z);

        UpdateMesh();
    }

    private void UpdateMesh()
    {
        Mesh msh = GetComponent<MeshFilter>().mesh;
        msh.vertices = vertices;

    }
}
