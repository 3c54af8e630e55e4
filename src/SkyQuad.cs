/*
 * In Awake, builds a unit quad in the XY plane split into verticalSteps horizontal bands. It
 * colours each row of vertices from a gradient sampled from bottom to top, and adds a MeshFilter
 * and a MeshRenderer that use the given material. SetGradient only stores the gradient and sets a
 * flag; the next Update recomputes and uploads the colours, so several calls in one frame cause a
 * single rebuild. UpdateColorsArray writes into the list Awake creates, so colour updates need
 * Awake to have run.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkyQuad : MonoBehaviour {
    [ContextMenu("Update Colours")]
    void UpdateColors ()
    {
        UpdateColorsArray();
        mesh.SetColors(meshColours);
    }

    private void UpdateColorsArray()
    {
        // Row r's two vertices are at indices 2r and 2r+1 and take the gradient value at
        // r/verticalSteps. With 32 steps, row 8 gets the colour at 0.25.
        for (int verticalCounter = 0; verticalCounter <= verticalSteps; verticalCounter++)
        {
            Color currColor = gradient.Evaluate(verticalCounter / (float)verticalSteps);
            meshColours[verticalCounter * 2] = currColor;
            meshColours[verticalCounter * 2 + 1] = currColor;
        }
    }

    Mesh mesh;

    [Tooltip("This material must support vertex colours to work")]
    public Material material;

    [SerializeField]
    private Gradient gradient;
    List<Color> meshColours;
    [SerializeField]
    [Tooltip("As gradients have a maximum number of keys of 8 it may make sense to have this as a multiple of 8")]
    int verticalSteps = 32;

    List<List<int>> horizontalVerts;

    void Awake()
    {
        // generate quad
        mesh = new Mesh();
        List<Vector3> verts = new List<Vector3>();
        List<int> triangles = new List<int>();
        meshColours = new List<Color>();
        List<Vector2> quadUVS = new List<Vector2>();

        // Loops verticalSteps+1 times, giving one more row than there are bands. For example, 32
        // steps gives 33 rows, 66 vertices and 32 bands.
        for (int verticalCounter = 0; verticalCounter <= verticalSteps; verticalCounter++)
        {
            float yValue = verticalCounter / (float)verticalSteps;

            // Add the left and right hand vertex
            verts.Add(new Vector3(-0.5f, yValue -0.5f, 0));
            verts.Add(new Vector3(0.5f, yValue - 0.5f, 0));
            
            quadUVS.Add(new Vector2(0f, yValue));
            quadUVS.Add(new Vector2(1f, yValue));

            meshColours.Add(Color.white);
            meshColours.Add(Color.white);

            if (verticalCounter > 0)
            {
                // The band between rows r-1 and r uses vertices 2(r-1) to 2r+1: bottom-left,
                // bottom-right, top-left, top-right. For r=1, the triangles are (0,3,1) and
                // (0,2,3).
                int horizontalQuadStart = ((verticalCounter - 1) * 2);

                triangles.Add(horizontalQuadStart);
                triangles.Add(horizontalQuadStart + 3);
                triangles.Add(horizontalQuadStart + 1);

                triangles.Add(horizontalQuadStart);
                triangles.Add(horizontalQuadStart + 2);
                triangles.Add(horizontalQuadStart + 3);
            }
        }

        mesh.SetVertices(verts);
        mesh.SetUVs(0, quadUVS);
        mesh.SetTriangles(triangles.ToArray(), 0);
        mesh.RecalculateNormals();

        UpdateColorsArray();
        // Colours are set after the vertices so the list's length matches the vertex count.
        mesh.SetColors(meshColours);

        // create the mesh and add needed components
        this.gameObject.AddComponent<MeshFilter>().mesh = mesh;
        MeshRenderer meshRenderer = this.gameObject.AddComponent<MeshRenderer>();
        meshRenderer.material = material;
        meshRenderer.useLightProbes = false;
        meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
    }

    public void SetGradient(Gradient pGradient)
    {
        updateColoursPending = true;
        gradient = pGradient;
    }

    bool updateColoursPending = false;

    /// <summary>
    /// Clears the flag before rebuilding, so the colours are rebuilt once per frame at most.
    /// </summary>
    private void Update()
    {
        if (updateColoursPending)
        {
            updateColoursPending = false;
            UpdateColors();
        }
    }

    public void OnDrawGizmos ()
    {
        DrawGizmos( false );
    }

    public void OnDrawGizmosSelected ()
    {
        DrawGizmos( true );
    }

    private void DrawGizmos (bool selected)
    {
        // Outside Play mode, outlines the quad's unit extent in blue, more opaque when the object
        // is selected.
        if(!Application.isPlaying)
        {
            float alpha = selected ? 0.6f : 0.2f;
            Gizmos.color = new Color( 0.0f, 0.0f, 1.0f, alpha );
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.DrawCube( new Vector3( 0, 0, 0 ), new Vector3( 1, 1, 0));
        }
    }
}
