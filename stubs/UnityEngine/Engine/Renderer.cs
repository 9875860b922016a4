// Stand-in for Unity's Renderer, MeshRenderer, SkinnedMeshRenderer and MeshFilter: they hold their materials and meshes; bounds follow the mesh through the transform.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        int[] m_Owner = new int[0]; // instance id of the renderer that made each instance material

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        void Owned(int i, bool v)
        {
            if (m_Owner.Length != m_Materials.Length) { var o = new int[m_Materials.Length]; System.Array.Copy(m_Owner, o, System.Math.Min(o.Length, m_Owner.Length)); m_Owner = o; }
            m_Owner[i] = v ? GetInstanceID() : 0;
        }

        Material Instance(int i)
        {
            var m = m_Materials[i];
            if (m == null) return null;
            if (m_Owner.Length != m_Materials.Length || m_Owner[i] != GetInstanceID())
            {
                var copy = new Material(m);
                copy.name = m.name + " (Instance)";
                m_Materials[i] = copy;
                Owned(i, true);
            }
            return m_Materials[i];
        }

        // An instance copy of the shared material, made on first use; a material set here is used as it is.
        public Material material
        {
            get { return m_Materials.Length > 0 ? Instance(0) : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                Owned(0, true);
            }
        }

        public Material[] materials
        {
            get
            {
                var r = new Material[m_Materials.Length];
                for (int i = 0; i < r.Length; i++) r[i] = Instance(i);
                return r;
            }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
                m_Owner = new int[m_Materials.Length];
                for (int i = 0; i < m_Owner.Length; i++) m_Owner[i] = GetInstanceID();
            }
        }

        internal virtual Mesh BoundsMesh() { return null; }

        public virtual Bounds bounds
        {
            get
            {
                var mesh = BoundsMesh();
                if (mesh == null) return new Bounds(transform.position, Vector3.zero);
                return ToWorld(transform, mesh.bounds);
            }
        }

        internal static Bounds ToWorld(Transform t, Bounds local)
        {
            Vector3 c = local.center, e = local.extents;
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = t.TransformPoint(c + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z));
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class MeshRenderer : Renderer
    {
        internal override Mesh BoundsMesh()
        {
            var f = GetComponent<MeshFilter>();
            return f != null ? f.sharedMesh : null;
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform rootBone;
        [SerializeField] Bounds m_LocalBounds;
        [SerializeField] bool m_HasLocalBounds;

        public Bounds localBounds
        {
            get { return m_HasLocalBounds || sharedMesh == null ? m_LocalBounds : sharedMesh.bounds; }
            set { m_LocalBounds = value; m_HasLocalBounds = true; }
        }

        internal override Mesh BoundsMesh() { return sharedMesh; }

        public override Bounds bounds
        {
            get
            {
                if (!m_HasLocalBounds && sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
                return ToWorld(rootBone != null ? rootBone : transform, localBounds);
            }
        }

        // No skinning here: the baked mesh is a copy of the shared mesh.
        public void BakeMesh(Mesh mesh)
        {
            if (mesh == null) return;
            var src = sharedMesh;
            if (src == null) { mesh.Clear(); return; }
            mesh.Clear();
            mesh.vertices = src.vertices;
            mesh.normals = src.normals;
            mesh.tangents = src.tangents;
            mesh.uv = src.uv;
            mesh.uv2 = src.uv2;
            mesh.colors = src.colors;
            mesh.triangles = src.triangles;
            mesh.bounds = src.bounds;
        }
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        int m_Owner; // instance id of the filter that made the instance mesh

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Owner = 0; } }

        // Reading mesh makes a per-instance copy of the shared mesh the first time.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) { m_Mesh = new Mesh(); m_Owner = GetInstanceID(); }
                else if (m_Owner != GetInstanceID())
                {
                    var copy = m_Mesh.Copy();
                    copy.name = m_Mesh.name + " Instance";
                    m_Mesh = copy;
                    m_Owner = GetInstanceID();
                }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Owner = GetInstanceID(); }
        }
    }
}
