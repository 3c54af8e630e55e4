using UnityEngine;

/// <summary>
/// Draws a single far quad in front of the camera each frame; the mesh and material are static so
/// every camera with this component shares one copy.
/// </summary>
public class FFSkybox : MonoBehaviour
{
    Camera m_Camera;

    static Mesh s_Mesh;
    static Material s_Material;

    private void Awake()
    {
        m_Camera = GetComponent<Camera>();

        if (s_Mesh == null)
        {
            s_Mesh = new Mesh();
            // Unit quad centred on the origin, so the TRS scale below sets its width and height
            // directly.
            s_Mesh.vertices = new Vector3[] { new Vector3(-0.5f, 0.5f, 0.0f), new Vector3(0.5f, 0.5f, 0.0f), new Vector3(-0.5f, -0.5f, 0.0f), new Vector3(0.5f, -0.5f, 0.0f) };
            s_Mesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };
            s_Mesh.UploadMeshData(true);
        }
        if (s_Material == null)
        {
            s_Material = new Material(Shader.Find("Hidden/FFRendering/Sky"));
        }
    }

    void OnPreCull()
    {
        if (m_Camera == null)
            return;

        // Height of the view frustum at the far plane: 2 * far * tan(fov/2). With far 1000 and fov
        // 60 that is about 1155 units.
        float quadSizeV = 2 * m_Camera.farClipPlane * Mathf.Tan(m_Camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        float quadSizeU = quadSizeV * m_Camera.aspect;
        // To support off-axis projection (as used by Virtual Reality rendering),
        // one should not use a rotation matrix, but a LookRotation() quaternion.
        //
        // Problem is that Unity doesn't offer a mesh-only rendering system that
        // renders a mesh without a transformation matrix, so we really have no choice here.

        Graphics.DrawMesh(s_Mesh, Matrix4x4.TRS(transform.position + transform.forward * (m_Camera.farClipPlane - 1), transform.rotation, new Vector3(quadSizeU, quadSizeV, 1)), s_Material, gameObject.layer, m_Camera);
    }
}
