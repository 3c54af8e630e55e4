/*
 * Simulates a height-field fluid on a square grid of m_Size by m_Size vertices and shows it as a
 * dynamic mesh. Awake builds the grid at height 10, centred on the local origin, and records the
 * total height as the volume to keep. Update runs two substeps a frame. Each substep pulls every
 * vertex's velocity toward the average height of its neighbours, moves the heights, then rescales
 * them to that volume. The two Splash overloads add velocity near a world point or along a world
 * segment. They share m_Vertices and m_Velocity with Update.
 */
using UnityEngine;

public class BossWave2 : MonoBehaviour
{
    [SerializeField]
    private MeshFilter m_MeshFilter;
    [SerializeField]
    private float m_Gravity = 9.8f;
    [SerializeField]
    private float m_Damping = 0.01f;
    [SerializeField]
    private float m_FadeRadius = 26f;
    [SerializeField]
    private float m_RainStrength;
    [SerializeField]
    private int m_Size;

    /// <summary>
    /// Row-major grid, index y * m_Size + x; x and z hold the local grid position and y holds the
    /// water height.
    /// </summary>
    private Vector3[] m_Vertices;
    /// <summary>
    /// Vertical velocity per vertex, with the same indexing as m_Vertices.
    /// </summary>
    private float[] m_Velocity;
    private Mesh m_Mesh;
    /// <summary>
    /// Sum of the starting heights; for m_Size 3 it is 9 vertices times 10, which is 90.
    /// </summary>
    private float m_Volume;

    private void Awake()
    {
        // With fewer than two vertices per side there is no cell, so the mesh is never built and
        // the m_Mesh null check makes Update return at once.
        if(m_Size < 2)
        {
            return;
        }

        m_Vertices = new Vector3[m_Size * m_Size];
        Color[] colors = new Color[m_Size * m_Size];
        m_Velocity = new float[m_Size * m_Size];

        // Centres the grid on the origin; for m_Size 5 the offset is -2, so x and z run from -2 to
        // 2.
        float offset = (m_Size - 1) / -2.0f;
        for (int y = 0; y < m_Size; ++y)
        {
            for (int x = 0; x < m_Size; ++x)
            {
                float posX = x + offset;
                float posY = y + offset;
                m_Vertices[y * m_Size + x] = new Vector3(posX, 10.0f, posY);
                // Red is 1 inside m_FadeRadius and falls to 0 over one unit beyond it; with radius
                // 26, a vertex at distance 26.5 gets 0.5.
                colors[y * m_Size + x] = new Color(1.0f - Mathf.Clamp01(new Vector2(posX, posY).magnitude - m_FadeRadius), 0.0f, 0.0f, 0.0f);
                m_Volume += m_Vertices[y * m_Size + x].y;
            }
        }

        // Sized for every cell; entries left unused by skipped cells stay 0, so they form
        // triangles whose corners are all vertex 0 and cover no area.
        int[] triangles = new int[(m_Size-1) * (m_Size-1) * 6];
        int t = 0;
        for (int y = 0; y < m_Size-1; ++y)
        {
            for (int x = 0; x < m_Size-1; ++x)
            {
                // v1 and v2 lie on row y, and v3 and v4 on row y + 1.
                int v1 = y * m_Size + x;
                int v2 = y * m_Size + (x + 1);
                int v3 = (y + 1) * m_Size + x;
                int v4 = (y + 1) * m_Size + (x + 1);
                // Every vertex is still at height 10 here, so this is the horizontal distance from
                // the centre; a cell is kept if any corner lies within 32.
                float len1 = Mathf.Min(Vector3.Distance(m_Vertices[v1], Vector3.up * 10.0f), Vector3.Distance(m_Vertices[v2], Vector3.up * 10.0f));
                float len2 = Mathf.Min(Vector3.Distance(m_Vertices[v3], Vector3.up * 10.0f), Vector3.Distance(m_Vertices[v4], Vector3.up * 10.0f));
                float dist = Mathf.Min(len1, len2);
                if (dist > 32.0f)
                {
                    continue;
                }
                // Two triangles share the v1 to v4 diagonal, and their winding order sets which
                // side faces out.
                triangles[t++] = v4;
                triangles[t++] = v2;
                triangles[t++] = v1;
                triangles[t++] = v3;
                triangles[t++] = v4;
                triangles[t++] = v1;
            }
        }

        m_Mesh = new Mesh();
        m_Mesh.MarkDynamic();
        m_Mesh.vertices = m_Vertices;
        m_Mesh.colors = colors;
        m_Mesh.triangles = triangles;
        m_Mesh.bounds = new Bounds(Vector3.zero, Vector3.one * 100.0f);
        // Passing false keeps the CPU copy, which Update needs to assign vertices again each
        // frame.
        m_Mesh.UploadMeshData(false);


        m_MeshFilter.mesh = m_Mesh;
    }

    private void Update()
    {
        if(m_Mesh == null)
        {
            return;
        }
        // The step is capped at 1/30 s and split over two substeps; at 60 fps t is about 0.0083,
        // and at 10 fps the cap gives about 0.0167.
        float t = Mathf.Min(Time.deltaTime, 1.0f / 30.0f) / 2.0f;
        for (int step = 0; step < 2; ++step)
        {
            for (int y = 0; y < m_Size; ++y)
            {
                for (int x = 0; x < m_Size; ++x)
                {
                    int i = y * m_Size + x;
                    int left = i - 1;
                    int right = i + 1;
                    int north = i - m_Size;
                    int south = i + m_Size;
                    // At the edges a missing neighbour is replaced by the vertex itself, so
                    // nothing pulls across the border. The x test also stops i - 1 from wrapping
                    // to the previous row.
                    left = x == 0 ? i : left;
                    right = x == m_Size - 1 ? i : right;
                    north = north < 0 ? i : north;
                    south = south >= m_Vertices.Length ? i : south;
                    // Heights do not change in this loop, so every vertex reads the same old
                    // heights whatever the visiting order.
                    m_Velocity[i] += (((m_Vertices[north].y + m_Vertices[south].y + m_Vertices[left].y + m_Vertices[right].y) / 4.0f) - m_Vertices[i].y) * t * m_Gravity;                    
                    // With m_Damping 0.01 and t of 0.0083, velocity is multiplied by about 0.99992
                    // each substep.
                    float damping = 1.0f - m_Damping * t;
                    m_Velocity[i] *= damping;
                }
            }
            float volume = 0.0f;
            for (int y = 0; y < m_Size; ++y)
            {
                for (int x = 0; x < m_Size; ++x)
                {
                    int i = y * m_Size + x;
                    m_Vertices[i].y += m_Velocity[i] * t;
                    volume += m_Vertices[i].y;
                }
            }

            // Splashes change the summed height; if the sum reaches 91 against 90, every height is
            // multiplied by about 0.989. Velocities are left as they are.
            float ratio = m_Volume / volume;
            for (int i = 0; i < m_Vertices.Length; ++i)
            {
                m_Vertices[i].y *= ratio;
            }

        }
        // Changes to the array reach the mesh only when it is assigned again; normals are
        // recomputed because the heights moved.
        m_Mesh.vertices = m_Vertices;

        m_Mesh.RecalculateNormals();
        
        m_Mesh.UploadMeshData(false);
    }
    
    public void Splash(Vector2 lPoint, float lRadius, float lStrength)
    {
        // The square around the point is moved into local space and shifted by -offset, so its
        // coordinates become grid indices; with m_Size 5, local x -0.5 becomes index 1.5.
        float offset = (m_Size - 1.0f) / -2.0f;
        Vector3 vOffset = new Vector3(offset, 0.0f, offset);
        Vector3 vStart = transform.InverseTransformPoint(new Vector3(lPoint.x - lRadius, 0, lPoint.y - lRadius)); // world-space min -> local space
        vStart -= vOffset;
        Vector3 vEnd = transform.InverseTransformPoint(new Vector3(lPoint.x + lRadius, 0, lPoint.y + lRadius)); // world-space max -> local space
        vEnd -= vOffset;

        // Min and max over both corners allow for a transform that flips the axes. Starts are
        // truncated, ends are rounded up plus one, and the range end is exclusive, so 1.5 to 3.5
        // visits x from 1 to 4.
        int xStart = Mathf.Min((int)vStart.x, (int)vEnd.x);
        int xEnd = Mathf.Max(Mathf.CeilToInt(vStart.x), Mathf.CeilToInt(vEnd.x)) + 1;

        int yStart = Mathf.Min((int)vStart.z, (int)vEnd.z);
        int yEnd = Mathf.Max(Mathf.CeilToInt(vStart.z), Mathf.CeilToInt(vEnd.z)) + 1;

        int xS = Mathf.Max(0, xStart);
        int xE = Mathf.Min(m_Size, xEnd);
        int yS = Mathf.Max(0, yStart);
        int yE = Mathf.Min(m_Size, yEnd);
        // The vertices are in local space, so the world point is taken there too.
        Vector3 vLocal = transform.InverseTransformPoint(new Vector3(lPoint.x, 0, lPoint.y));
        lPoint = new Vector2(vLocal.x, vLocal.z);
        for (int y = yS; y < yE; y++)
        {
            for (int x = xS; x < xE; x++)
            {
                Vector3 vPoint = m_Vertices[y * m_Size + x];
                float mag = (lPoint - new Vector2(vPoint.x, vPoint.z)).magnitude;
                // Strength falls linearly from 1 at the centre to 0 at the radius, then is
                // squared; at half the radius a vertex gets 0.25 times lStrength.
                float str = 1.0f - Mathf.Clamp01(mag / lRadius);
                if(lStrength > 0.0f)
                {
                    m_Velocity[y * m_Size + x] += str * str * lStrength;
                }
                else
                {
                    m_Velocity[y * m_Size + x] += str * str * lStrength;
                }
                
            }
        }
    }

    public void Splash(Vector2 lStart, Vector2 lEnd, float lRadius, float lStrength)
    {
        // Equal ends give a zero-length segment, whose squared length would be the divisor below,
        // so the point overload handles it.
        if (lStart == lEnd)
        {
            Splash(lStart, lRadius, lStrength);
            return;
        }

        float offset = (m_Size - 1.0f) / -2.0f;
        Vector3 vOffset = new Vector3(offset, 0.0f, offset);
        Vector3 vStart1 = transform.InverseTransformPoint(new Vector3(lStart.x - lRadius, 0, lStart.y - lRadius)); // world-space min -> local space
        vStart1 -= vOffset;
        Vector3 vEnd1 = transform.InverseTransformPoint(new Vector3(lEnd.x - lRadius, 0, lEnd.y - lRadius)); // world-space min -> local space
        vEnd1 -= vOffset;
        Vector3 vStart2 = transform.InverseTransformPoint(new Vector3(lStart.x + lRadius, 0, lStart.y + lRadius)); // world-space max -> local space
        vStart2 -= vOffset;
        Vector3 vEnd2 = transform.InverseTransformPoint(new Vector3(lEnd.x + lRadius, 0, lEnd.y + lRadius)); // world-space max -> local space
        vEnd2 -= vOffset;

        // The grid box must cover the squares around both ends, so each bound takes the extreme of
        // all four transformed corners.
        int xStartLow = Mathf.Min((int)vStart1.x, (int)vEnd1.x);
        int xStartHigh = Mathf.Min((int)vStart2.x, (int)vEnd2.x);
        int xStart = Mathf.Min(xStartLow, xStartHigh);

        int xEndLow = Mathf.Max(Mathf.CeilToInt(vStart1.x), Mathf.CeilToInt(vEnd1.x));
        int xEndHigh = Mathf.Max(Mathf.CeilToInt(vStart2.x), Mathf.CeilToInt(vEnd2.x));
        int xEnd = Mathf.Max(xEndLow, xEndHigh) + 1;

        int yStartLow = Mathf.Min((int)vStart1.z, (int)vEnd1.z);
        int yStartHigh = Mathf.Min((int)vStart2.z, (int)vEnd2.z);
        int yStart = Mathf.Min(yStartLow, yStartHigh);

        int yEndLow = Mathf.Max(Mathf.CeilToInt(vStart1.z), Mathf.CeilToInt(vEnd1.z));
        int yEndHigh = Mathf.Max(Mathf.CeilToInt(vStart2.z), Mathf.CeilToInt(vEnd2.z));
        int yEnd = Mathf.Max(yEndLow, yEndHigh) + 1;

        int xS = Mathf.Max(0, xStart);
        int xE = Mathf.Min(m_Size, xEnd);
        int yS = Mathf.Max(0, yStart);
        int yE = Mathf.Min(m_Size, yEnd);
        // The vertices are in local space, so the world ends are taken there too.
        vStart1 = transform.InverseTransformPoint(new Vector3(lStart.x, 0, lStart.y));
        vEnd1 = transform.InverseTransformPoint(new Vector3(lEnd.x, 0, lEnd.y));
        lStart = new Vector2(vStart1.x, vStart1.z);
        lEnd = new Vector2(vEnd1.x, vEnd1.z);
        for (int y = yS; y < yE; y++)
        {
            for (int x = xS; x < xE; x++)
            {
                Vector3 vPoint = m_Vertices[y * m_Size + x];
                Vector2 v2Point = new Vector2(vPoint.x, vPoint.z);

                Vector2 n = lEnd - lStart;
                Vector2 pa = v2Point - lStart;
                // c is the nearest point on the segment to the vertex, found by clamping the
                // projection to 0..1; for start (0,0), end (4,0) and vertex (6,1) the projection
                // is 1.5, so c is (4,0) at distance √5.
                Vector2 c = lStart + Mathf.Clamp01(Vector2.Dot(n, pa) / n.sqrMagnitude) * n;
                float mag = (c - v2Point).magnitude;
                float str = 1.0f - Mathf.Clamp01(mag / lRadius);
                if (lStrength > 0.0f)
                {
                    m_Velocity[y * m_Size + x] += str * str * lStrength;
                }
                else
                {
                    // A negative strength is multiplied by -0.5, so it adds upward velocity of
                    // half its size; strength -4 at the centre adds +2.
                    m_Velocity[y * m_Size + x] += str * str * lStrength * -0.5f;
                }

            }
        }
    }
}
