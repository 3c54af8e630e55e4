// Stand-in for the Unity engine's Mesh and MeshFilter (engine not shipped): vertex data arrays with real bounds and normals; nothing is uploaded or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Color[] m_Colors = new Color[0];
        Vector2[] m_UV = new Vector2[0];
        Vector2[] m_UV2 = new Vector2[0];
        List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
        Bounds m_Bounds;
        bool m_Readable = true;

        // The filter that made this mesh as its own copy (MeshFilter.mesh), if any.
        internal MeshFilter m_InstanceOwner;

        public Mesh() { }

        internal Mesh CopyForOwner(MeshFilter owner)
        {
            Mesh lCopy = new Mesh();
            lCopy.name = name + " Instance";
            lCopy.m_Vertices = Copy(m_Vertices);
            lCopy.m_Normals = Copy(m_Normals);
            lCopy.m_Colors = Copy(m_Colors);
            lCopy.m_UV = Copy(m_UV);
            lCopy.m_UV2 = Copy(m_UV2);
            lCopy.m_SubMeshes = new List<int[]>();
            foreach (int[] lSub in m_SubMeshes)
                lCopy.m_SubMeshes.Add(Copy(lSub));
            lCopy.m_Bounds = m_Bounds;
            lCopy.m_InstanceOwner = owner;
            return lCopy;
        }

        // Copies in and out, as Unity does.
        static T[] Copy<T>(T[] source) { return source == null ? new T[0] : (T[])source.Clone(); }

        /// <summary>Setting the vertices also recalculates the bounds, as in Unity.</summary>
        public Vector3[] vertices
        {
            get { return Copy(m_Vertices); }
            set { m_Vertices = Copy(value); RecalculateBounds(); }
        }

        public int vertexCount { get { return m_Vertices.Length; } }
        public Color[] colors { get { return Copy(m_Colors); } set { m_Colors = Copy(value); } }
        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

        /// <summary>False after UploadMeshData(true) threw the CPU copy away.</summary>
        public bool isReadable { get { return m_Readable; } }

        /// <summary>All sub-meshes' triangles; setting them makes a single sub-mesh.</summary>
        public int[] triangles
        {
            get
            {
                List<int> lAll = new List<int>();
                foreach (int[] lSub in m_SubMeshes)
                    lAll.AddRange(lSub);
                return lAll.ToArray();
            }
            set
            {
                m_SubMeshes = new List<int[]> { Copy(value) };
                RecalculateBounds();
            }
        }

        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set
            {
                while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
                if (value >= 0 && m_SubMeshes.Count > value) m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value);
            }
        }

        public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
        public void SetColors(List<Color> inColors) { m_Colors = inColors.ToArray(); }

        /// <summary>Only channels 0 (uv) and 1 (uv2) are kept.</summary>
        public void SetUVs(int channel, List<Vector2> uvs)
        {
            if (channel == 0) m_UV = uvs.ToArray();
            else if (channel == 1) m_UV2 = uvs.ToArray();
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            if (submesh >= m_SubMeshes.Count)
                subMeshCount = submesh + 1;
            m_SubMeshes[submesh] = Copy(triangles);
            RecalculateBounds();
        }

        public void MarkDynamic() { }

        public void UploadMeshData(bool markNoLongerReadable)
        {
            if (markNoLongerReadable)
                m_Readable = false;
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                m_Bounds = new Bounds();
                return;
            }
            Bounds lBounds = new Bounds(m_Vertices[0], Vector3.zero);
            for (int i = 1; i < m_Vertices.Length; i++)
                lBounds.Encapsulate(m_Vertices[i]);
            m_Bounds = lBounds;
        }

        /// <summary>Each vertex normal is the normalised sum of the face normals (area weighted) of its triangles.</summary>
        public void RecalculateNormals()
        {
            Vector3[] lNormals = new Vector3[m_Vertices.Length];
            foreach (int[] lSub in m_SubMeshes)
            {
                for (int i = 0; i + 2 < lSub.Length; i += 3)
                {
                    int a = lSub[i], b = lSub[i + 1], c = lSub[i + 2];
                    Vector3 lFace = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                    lNormals[a] += lFace;
                    lNormals[b] += lFace;
                    lNormals[c] += lFace;
                }
            }
            for (int i = 0; i < lNormals.Length; i++)
                lNormals[i] = lNormals[i].normalized;
            m_Normals = lNormals;
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_SharedMesh;

        public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; } }

        /// <summary>The first read makes this filter its own copy of the shared mesh, as Unity does.</summary>
        public Mesh mesh
        {
            get
            {
                if (m_SharedMesh == null)
                {
                    m_SharedMesh = new Mesh();
                    m_SharedMesh.m_InstanceOwner = this;
                }
                else if (m_SharedMesh.m_InstanceOwner != this)
                {
                    m_SharedMesh = m_SharedMesh.CopyForOwner(this);
                }
                return m_SharedMesh;
            }
            set { m_SharedMesh = value; }
        }
    }
}
