/*
 * Draws the scene's colliders over a camera's finished image as a debug view, in a style set by a
 * static mode that a MoonBug.AddFunction entry cycles. After each render, OnPostRender gathers
 * colliders from a box in front of the camera and picks each one's colour from per-layer tag
 * settings. It then hands each collider to DrawCollider, which places the shared cube, sphere or
 * cylinder mesh (or a mesh collider's own mesh) with a world matrix. Solid colliders are drawn
 * first and triggers after them. The colour table is built only in OnAfterDeserialize, from the
 * serialized settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollisionDraw : MonoBehaviour, ISerializationCallbackReceiver {

    /// <summary>
    /// ToggleMode steps through these in declaration order and wraps back to Off, so order matters.
    /// The Clear_ variants wipe colour and depth before drawing, so only colliders remain.
    /// </summary>
    public enum Mode {
        Off,
        Opaque,
        Clear_Opaque,
        Wireframe,
        Clear_Wireframe,
        WireframeNoDepth,
        Clear_WireframeNoDepth
    }

    /// <summary>
    /// Static, so only one menu entry exists for all instances. -1 means not yet registered; the
    /// stored index lets ToggleMode relabel the same entry.
    /// </summary>
    private static int m_MoonBugIndex = -1;

    /// <summary>
    /// One colour override for colliders on a given layer with a given tag. Layer indexes a 32-slot
    /// table, so it must be 0–31, and a repeated layer/tag pair makes Dictionary.Add throw during
    /// deserialization.
    /// </summary>
    [System.Serializable]
    public struct ColliderSettings {

        [SerializeField]
        private int m_Layer;
        [SerializeField]
        private string m_Tag;
        [SerializeField]
        private Color m_Colour;

        public ColliderSettings( int lLayer, string lTag, Color lColour ) {
            m_Layer = lLayer;
            m_Tag = lTag;
            m_Colour = lColour;
        }

        public int Layer {
            get {
                return m_Layer;
            }
        }

        public string Tag {
            get {
                return m_Tag;
            }
        }

        public Color Colour {
            get {
                return m_Colour;
            }
            set {
                m_Colour = value;
            }
        }

    }

    /// <summary>
    /// DrawCollider scales these shared meshes directly by collider dimensions, so their own
    /// proportions decide the drawn size.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private Mesh m_MeshCube;

    [SerializeField]
    [HideInInspector]
    private Mesh m_MeshSphere;

    [SerializeField]
    [HideInInspector]
    private Mesh m_MeshCylinder;

    /// <summary>
    /// Fallback colour per layer, indexed by GameObject.layer when no tag entry matches. Created
    /// with 32 entries if missing.
    /// </summary>
    [SerializeField]
    private Color[] m_DefaultColour;

    [SerializeField]
    private int m_Foldout;

    [SerializeField]
    private ColliderSettings[] m_Settings;
    /// <summary>
    /// Per-layer map from tag to colour, with one dictionary for each of the 32 layers. Unity does
    /// not serialize it, so it is rebuilt after deserialization; while it is null, everything is
    /// drawn white.
    /// </summary>
    private Dictionary<string, Color>[] m_SettingLookup;

    /// <summary>
    /// Layer mask for the overlap query; -1 sets every bit, so all layers are included.
    /// </summary>
    [SerializeField]
    private int m_VisibleLayers = -1;

    private Camera m_Camera;
    /// <summary>
    /// Reused result buffer for OverlapBoxNonAlloc. Its length (1024, set in Awake) caps how many
    /// colliders are drawn per frame.
    /// </summary>
    private Collider[] m_Colliders;

    private Material m_MaterialOpaque;
    private Material m_MaterialTransparent;
    private Material m_MaterialWireframe;
    private Material m_MaterialWireframeNoDepth;

    /// <summary>
    /// Static, so one mode applies to every CollisionDraw. It starts at Off, the first enum value.
    /// </summary>
    private static Mode m_Mode;


    void Awake() {
        m_Camera = GetComponent<Camera>();
        m_Colliders = new Collider[1024];

        // One material per draw style. The wireframe material also serves as the outline pass in
        // the opaque modes.
        m_MaterialOpaque = new Material( Shader.Find( "Hidden/FFRendering/Debug/Collision/Opaque" ) );
        m_MaterialTransparent = new Material( Shader.Find( "Hidden/FFRendering/Debug/Collision/Transparent" ) );
        m_MaterialWireframe = new Material( Shader.Find( "Hidden/FFRendering/Debug/Collision/Whiteframe" ) );
        m_MaterialWireframeNoDepth = new Material( Shader.Find( "Hidden/FFRendering/Debug/Collision/WhiteframeNoDepth" ) );

        if( m_MoonBugIndex == -1 ) {
            m_MoonBugIndex = MoonBug.AddFunction( -1, "Collision Debug: " + m_Mode.ToString(), ToggleMode );
        }

    }

    /// <summary>
    /// Advances to the next Mode and wraps around. IndexOf finds the current position, +1 steps on,
    /// and reaching Length (7) returns to index 0: Clear_WireframeNoDepth at 6 becomes 7, which
    /// maps to Off. The stored index is passed back along with the new label.
    /// </summary>
    private static void ToggleMode() {
        Mode[] lMode = (Mode[])System.Enum.GetValues( typeof( Mode ) );
        int lNewMode = System.Array.IndexOf( lMode, m_Mode ) + 1;
        m_Mode = ( lMode.Length == (lNewMode) ) ? lMode[0] : lMode[lNewMode];
        MoonBug.AddFunction( m_MoonBugIndex, "Collision Debug: " + m_Mode.ToString(), ToggleMode );
    }


    void OnPostRender() {

        if( m_Mode == Mode.Off ) {
            return;
        }

        if( m_Mode == Mode.Clear_Opaque || m_Mode == Mode.Clear_Wireframe || m_Mode == Mode.Clear_WireframeNoDepth ) {
            // Clearing depth as well as colour hides the scene image and leaves no scene depth to
            // test colliders against.
            GL.Clear( true, true, Color.black );
        }

        // These are defaults only. The switch replaces both for every mode except Off, which has
        // already returned.
        Material lOpaque = m_MaterialOpaque;
        Material lTransparent = m_MaterialTransparent;

        switch( m_Mode ) {
            case Mode.Opaque:
            case Mode.Clear_Opaque:
                // GL.wireframe is global state. Opaque modes fill, wireframe modes turn it on, and
                // the end of OnPostRender turns it off again.
                GL.wireframe = false;
                lOpaque = m_MaterialOpaque;
                lTransparent = m_MaterialTransparent;
                break;

            case Mode.Wireframe:
            case Mode.Clear_Wireframe:
                GL.wireframe = true;
                lOpaque = m_MaterialWireframe;
                lTransparent = m_MaterialWireframe;
                break;

            case Mode.WireframeNoDepth:
            case Mode.Clear_WireframeNoDepth:
                GL.wireframe = true;
                lOpaque = m_MaterialWireframeNoDepth;
                lTransparent = m_MaterialWireframeNoDepth;
                break;
        }

        // The box is centred 0.45 × farClipPlane ahead along the camera's forward axis, with
        // half-extents of 0.5 × farClipPlane, and is rotated with the camera. With farClipPlane
        // 100 it reaches from 5 behind the camera to 95 ahead and 50 to each side, covering the
        // view without a frustum test.
        int lColliderCount = Physics.OverlapBoxNonAlloc( m_Camera.transform.position + m_Camera.transform.forward * m_Camera.farClipPlane * 0.45f, Vector3.one * m_Camera.farClipPlane * 0.5f, m_Colliders, m_Camera.transform.rotation, m_VisibleLayers );

        // First pass handles non-trigger colliders only, so triggers are drawn after all of them.
        for( int lCount = 0; lCount < lColliderCount; ++lCount ) {

            if( m_Colliders[lCount].isTrigger ) {
                continue;
            }

            // Colour precedence: white when no lookup exists, otherwise the layer's tag entry,
            // otherwise the layer's default colour.
            if( m_SettingLookup == null ) {
                lOpaque.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
            } else {
                int lLayer = m_Colliders[lCount].gameObject.layer;
                Dictionary<string, Color> lLookup = m_SettingLookup[lLayer];

                if( lLookup.ContainsKey( m_Colliders[lCount].tag ) ) {
                    lOpaque.color = lLookup[m_Colliders[lCount].tag];
                } else {
                    lOpaque.color = m_DefaultColour[lLayer];
                }

            }

            // SetPass comes after the colour is set so that the immediate draw uses the new
            // colour.
            lOpaque.SetPass( 0 );
            DrawCollider( m_Colliders[lCount] );

            // In opaque modes each collider gets a second wireframe pass in the same colour to
            // outline its edges. Wireframe is then switched off so the next fill stays solid.
            if( m_Mode == Mode.Opaque || m_Mode == Mode.Clear_Opaque ) {
                GL.wireframe = true;
                m_MaterialWireframe.color = lOpaque.color;
                m_MaterialWireframe.SetPass( 0 );
                DrawCollider( m_Colliders[lCount] );
                GL.wireframe = false;
            }

        }

        // Second pass handles triggers only. In opaque modes they use the transparent material.
        for( int lCount = 0; lCount < lColliderCount; ++lCount ) {

            if( !m_Colliders[lCount].isTrigger ) {
                continue;
            }

            if( m_SettingLookup == null ) {
                lTransparent.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
            } else {
                int lLayer = m_Colliders[lCount].gameObject.layer;
                Dictionary<string, Color> lLookup = m_SettingLookup[lLayer];

                if( lLookup.ContainsKey( m_Colliders[lCount].tag ) ) {
                    lTransparent.color = lLookup[m_Colliders[lCount].tag];
                } else {
                    lTransparent.color = m_DefaultColour[lLayer];
                }

            }

            lTransparent.SetPass( 0 );
            DrawCollider( m_Colliders[lCount] );

            if( m_Mode == Mode.Opaque || m_Mode == Mode.Clear_Opaque ) {
                GL.wireframe = true;
                m_MaterialWireframe.color = lTransparent.color;
                m_MaterialWireframe.SetPass( 0 );
                DrawCollider( m_Colliders[lCount] );
                GL.wireframe = false;
            }
        }

        // Restores the global flag after a wireframe mode, so later rendering is not drawn as
        // wireframe.
        GL.wireframe = false;

    }

    /// <summary>
    /// Draws one collider immediately with the last pass set, building its world matrix from the
    /// collider's own transform. Collider types other than mesh, box, sphere and capsule are
    /// skipped.
    /// </summary>
    private void DrawCollider( Collider lCollider ) {

        if( lCollider is MeshCollider ) {
            MeshCollider lMeshCollider = lCollider as MeshCollider;

            if( lMeshCollider == null ) {
                return;
            }

            Mesh lMesh = lMeshCollider.sharedMesh;

            if( lMesh == null ) {
                return;
            }

            // The mesh is in the object's local space, so the local-to-world matrix alone places
            // it.
            Graphics.DrawMeshNow( lMesh, lMeshCollider.transform.localToWorldMatrix );

        } else if( lCollider is BoxCollider ) {
            BoxCollider lBoxCollider = lCollider as BoxCollider;

            if( lBoxCollider == null ) {
                return;
            }

            // The centre is moved into world space, and scale multiplies lossy scale by size per
            // axis. For example, size (2,1,1) on scale (1,3,1) draws the cube at scale (2,3,1).
            Graphics.DrawMeshNow( m_MeshCube, Matrix4x4.TRS( lBoxCollider.transform.TransformPoint( lBoxCollider.center ),
                               lBoxCollider.transform.rotation,
                               new Vector3( lBoxCollider.transform.lossyScale.x * lBoxCollider.size.x,
                                            lBoxCollider.transform.lossyScale.y * lBoxCollider.size.y,
                                            lBoxCollider.transform.lossyScale.z * lBoxCollider.size.z ) ) );

        } else if( lCollider is SphereCollider ) {
            SphereCollider lSphereCollider = lCollider as SphereCollider;

            if( lSphereCollider == null ) {
                return;
            }

            // The sphere stays round, so the largest absolute axis scale is used. A lossyScale of
            // (1,3,-2) gives 3, and with radius 0.5 the mesh is scaled to a diameter of 3.
            float lScale = Mathf.Max( Mathf.Max( Mathf.Abs( lSphereCollider.transform.lossyScale.x ), Mathf.Abs( lSphereCollider.transform.lossyScale.y ) ), Mathf.Abs( lSphereCollider.transform.lossyScale.z ) );

            Graphics.DrawMeshNow( m_MeshSphere, Matrix4x4.TRS( lSphereCollider.transform.TransformPoint( lSphereCollider.center ),
                               lSphereCollider.transform.rotation,
                               Vector3.one * ( lScale * lSphereCollider.radius * 2.0f ) ) );

        } else if( lCollider is CapsuleCollider ) {
            CapsuleCollider lCapsuleCollider = lCollider as CapsuleCollider;

            if( lCapsuleCollider == null ) {
                return;
            }

            // lScale is the scale along the capsule's axis and lRadiusScale the largest scale
            // across it. lOffsetDir is that axis in local space, and lCylinderOrientation turns
            // the cylinder's Y axis onto it.
            float lScale = 0.0f;
            float lRadiusScale = 0.0f;
            Vector3 lOffsetDir = Vector3.zero;
            Quaternion lCylinderOrientation = Quaternion.identity;
            // Direction 0, 1 and 2 select the X, Y and Z axes. X needs a 90° turn about Z, Z needs
            // a 90° turn about X, and Y needs none.
            if( lCapsuleCollider.direction == 0 ) {
                lScale = Mathf.Abs( lCapsuleCollider.transform.lossyScale.x );
                lRadiusScale = Mathf.Max( Mathf.Abs( lCapsuleCollider.transform.lossyScale.y ), Mathf.Abs( lCapsuleCollider.transform.lossyScale.z ) );
                lOffsetDir = new Vector3( 1.0f, 0.0f, 0.0f );
                lCylinderOrientation = Quaternion.AngleAxis( 90.0f, new Vector3( 0.0f, 0.0f, 1.0f ) );
            }

            if( lCapsuleCollider.direction == 1 ) {
                lScale = Mathf.Abs( lCapsuleCollider.transform.lossyScale.y );
                lRadiusScale = Mathf.Max( Mathf.Abs( lCapsuleCollider.transform.lossyScale.x ), Mathf.Abs( lCapsuleCollider.transform.lossyScale.z ) );
                lOffsetDir = new Vector3( 0.0f, 1.0f, 0.0f );
                lCylinderOrientation = Quaternion.identity;
            }

            if( lCapsuleCollider.direction == 2 ) {
                lScale = Mathf.Abs( lCapsuleCollider.transform.lossyScale.z );
                lRadiusScale = Mathf.Max( Mathf.Abs( lCapsuleCollider.transform.lossyScale.x ), Mathf.Abs( lCapsuleCollider.transform.lossyScale.y ) );
                lOffsetDir = new Vector3( 0.0f, 0.0f, 1.0f );
                lCylinderOrientation = Quaternion.AngleAxis( 90.0f, new Vector3( 1.0f, 0.0f, 0.0f ) );
            }

            float lRadius = lRadiusScale * lCapsuleCollider.radius;

            // Half the length of the straight section between the caps. Height 2, radius 0.5 and
            // unit scale give (2 − 1) / 2 = 0.5, which is used directly as the cylinder's Y scale.
            float lCylinderHeight = ( lCapsuleCollider.height * lScale - lRadius * 2.0f ) / 2.0f;

            // Zero or negative means the caps meet, so the capsule is drawn as one sphere.
            if( lCylinderHeight > 0.0f ) {

                Graphics.DrawMeshNow( m_MeshCylinder, Matrix4x4.TRS( lCapsuleCollider.transform.TransformPoint( lCapsuleCollider.center ),
                                   lCapsuleCollider.transform.rotation * lCylinderOrientation,
                                   new Vector3( lRadius * 2.0f, lCylinderHeight, lRadius * 2.0f ) ) );

                // The cap centres sit lCylinderHeight from the centre along the axis. Dividing by
                // lScale undoes the scale that TransformPoint reapplies: a world half-length of 1
                // on scale 2 becomes a local offset of 0.5.
                Graphics.DrawMeshNow( m_MeshSphere, Matrix4x4.TRS( lCapsuleCollider.transform.TransformPoint( lCapsuleCollider.center + lOffsetDir * lCylinderHeight / lScale ),
                                    lCapsuleCollider.transform.rotation,
                                    Vector3.one * lRadius * 2.0f ) );

                Graphics.DrawMeshNow( m_MeshSphere, Matrix4x4.TRS( lCapsuleCollider.transform.TransformPoint( lCapsuleCollider.center - lOffsetDir * lCylinderHeight / lScale ),
                                    lCapsuleCollider.transform.rotation,
                                    Vector3.one * lRadius * 2.0f ) );

            } else {

                Graphics.DrawMeshNow( m_MeshSphere, Matrix4x4.TRS( lCapsuleCollider.transform.TransformPoint( lCapsuleCollider.center ),
                                    lCapsuleCollider.transform.rotation,
                                    Vector3.one * lRadius * 2.0f ) );

            }
        }
    }

    public void OnBeforeSerialize() { }

    /// <summary>
    /// Runs after Unity loads the serialized fields and rebuilds the tag lookup from m_Settings.
    /// Every layer gets an empty dictionary, so OnPostRender can index any layer without a null
    /// check.
    /// </summary>
    public void OnAfterDeserialize() {
        if( m_DefaultColour == null ) {
            m_DefaultColour = new Color[32];
        }

        m_SettingLookup = new Dictionary<string, Color>[32];

        for( int lLayer = 0; lLayer < 32; ++lLayer ) {
            m_SettingLookup[lLayer] = new Dictionary<string, Color>();
        }

        for( int lEntry = 0; lEntry < m_Settings.Length; ++lEntry ) {
            ColliderSettings lConfig = m_Settings[lEntry];
            m_SettingLookup[lConfig.Layer].Add( lConfig.Tag, lConfig.Colour );
        }
    }

}
