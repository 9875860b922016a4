// Stand-in for Unity's Collider, BoxCollider, SphereCollider, CapsuleCollider and Rigidbody: shapes for raycasts and bounds; the rigidbody only holds values.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = ray.direction.normalized;
            float t;
            Vector3 n;
            if (!Intersect(ray.origin, d, out t, out n) || t < 0 || t > maxDistance) return false;
            hitInfo.m_Collider = this;
            hitInfo.distance = t;
            hitInfo.point = ray.origin + d * t;
            hitInfo.normal = n;
            return true;
        }

        // Entry distance along the unit direction d and the world normal there; a ray starting inside misses.
        internal virtual bool Intersect(Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            t = 0; normal = Vector3.zero;
            return false;
        }

        // Ray against a box in this transform's local space (scale included).
        internal bool IntersectLocalBox(Vector3 o, Vector3 d, Vector3 center, Vector3 size, out float t, out Vector3 normal)
        {
            t = 0; normal = Vector3.zero;
            Vector3 lo = transform.InverseTransformPoint(o);
            Vector3 ld = transform.InverseTransformPoint(o + d) - lo;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1; float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = lo[i], di = ld[i];
                float mn = center[i] - Mathf.Abs(size[i]) * 0.5f, mx = center[i] + Mathf.Abs(size[i]) * 0.5f;
                if (float.IsNaN(oi) || float.IsNaN(di) || float.IsInfinity(oi)) return false;
                if (Mathf.Abs(di) < 1e-12f)
                {
                    if (oi < mn || oi > mx) return false;
                    continue;
                }
                float t1 = (mn - oi) / di, t2 = (mx - oi) / di;
                float s = -1;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (axis < 0 || tmin < 0) return false;
            Vector3 ln = Vector3.zero;
            ln[axis] = sign;
            t = tmin;
            normal = transform.TransformDirection(ln).normalized;
            return true;
        }

        internal Bounds LocalBoxToWorld(Vector3 center, Vector3 size)
        {
            Vector3 h = size * 0.5f;
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 c = center + new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z);
                Vector3 w = transform.TransformPoint(c);
                min = Vector3.Min(min, w);
                max = Vector3.Max(max, w);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        public override Bounds bounds { get { return LocalBoxToWorld(m_Center, m_Size); } }

        internal override bool Intersect(Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            return IntersectLocalBox(o, d, m_Center, m_Size, out t, out normal);
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] float m_Radius = 0.5f;

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }

        public override Bounds bounds
        {
            get { float r = WorldRadius(); return new Bounds(transform.TransformPoint(m_Center), new Vector3(2 * r, 2 * r, 2 * r)); }
        }

        internal override bool Intersect(Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            t = 0; normal = Vector3.zero;
            Vector3 c = transform.TransformPoint(m_Center);
            float r = WorldRadius();
            Vector3 oc = o - c;
            if (oc.sqrMagnitude <= r * r) return false;
            float b = Vector3.Dot(oc, d);
            float disc = b * b - (oc.sqrMagnitude - r * r);
            if (disc < 0) return false;
            t = -b - Mathf.Sqrt(disc);
            if (t < 0) return false;
            normal = (o + d * t - c).normalized;
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;
        [SerializeField] int m_Direction = 1;

        // Approximated by its bounding box.
        Vector3 BoxSize()
        {
            Vector3 s = new Vector3(2 * m_Radius, 2 * m_Radius, 2 * m_Radius);
            s[Mathf.Clamp(m_Direction, 0, 2)] = Mathf.Max(m_Height, 2 * m_Radius);
            return s;
        }

        public override Bounds bounds { get { return LocalBoxToWorld(m_Center, BoxSize()); } }

        internal override bool Intersect(Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            // A ray through the box's corners hits here, unlike Unity, which tests the true
            // capsule shape, so the same ray misses the rounded ends there.
            return IntersectLocalBox(o, d, m_Center, BoxSize(), out t, out normal);
        }
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }
}
