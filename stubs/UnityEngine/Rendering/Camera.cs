// Stand-in for the Unity engine's Camera (engine not shipped): camera settings, a real perspective/orthographic projection over the screen and the render messages; nothing is drawn.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public delegate void CameraCallback(Camera cam);

        public static CameraCallback onPreCull;
        public static CameraCallback onPreRender;
        public static CameraCallback onPostRender;

        float m_FieldOfView = 60f;
        float m_NearClipPlane = 0.3f;
        float m_FarClipPlane = 1000f;
        bool m_Orthographic;
        float m_OrthographicSize = 5f;
        float m_Aspect = -1f;
        int m_CullingMask = -1;
        float m_Depth;
        Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        RenderTexture m_TargetTexture;
        Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        TransparencySortMode m_TransparencySortMode = TransparencySortMode.Default;
        CameraType m_CameraType = CameraType.Game;
        DepthTextureMode m_DepthTextureMode = DepthTextureMode.None;
        bool m_UseOcclusionCulling = true;
        Shader m_ReplacementShader;
        string m_ReplacementTag;

        /// <summary>The first enabled camera tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera lCamera in Object.FindObjectsOfType<Camera>())
                {
                    if (lCamera.isActiveAndEnabled && lCamera.CompareTag("MainCamera"))
                        return lCamera;
                }
                return null;
            }
        }

        /// <summary>The camera inside its Render call, otherwise null.</summary>
        public static Camera current { get; private set; }

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public TransparencySortMode transparencySortMode { get { return m_TransparencySortMode; } set { m_TransparencySortMode = value; } }
        public CameraType cameraType { get { return m_CameraType; } set { m_CameraType = value; } }
        public DepthTextureMode depthTextureMode { get { return m_DepthTextureMode; } set { m_DepthTextureMode = value; } }
        public bool useOcclusionCulling { get { return m_UseOcclusionCulling; } set { m_UseOcclusionCulling = value; } }

        /// <summary>Viewport rectangle in normalised (0..1) coordinates.</summary>
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }

        int TargetWidth { get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; } }
        int TargetHeight { get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; } }

        /// <summary>Viewport rectangle in pixels of the screen (or of the target texture).</summary>
        public Rect pixelRect
        {
            get { return new Rect(m_Rect.x * TargetWidth, m_Rect.y * TargetHeight, m_Rect.width * TargetWidth, m_Rect.height * TargetHeight); }
            set
            {
                float lW = TargetWidth, lH = TargetHeight;
                rect = new Rect(value.x / lW, value.y / lH, value.width / lW, value.height / lH);
            }
        }

        public int pixelWidth { get { return Mathf.RoundToInt(m_Rect.width * TargetWidth); } }
        public int pixelHeight { get { return Mathf.RoundToInt(m_Rect.height * TargetHeight); } }

        /// <summary>Width over height of the viewport unless set.</summary>
        public float aspect
        {
            get
            {
                if (m_Aspect > 0f)
                    return m_Aspect;
                Rect lPixels = pixelRect;
                return lPixels.height > 0f ? lPixels.width / lPixels.height : 1f;
            }
            set { m_Aspect = value; }
        }

        // The view and projection always follow the transform and the settings, so there is no
        // custom matrix to drop.
        public void ResetWorldToCameraMatrix() { }
        public void ResetProjectionMatrix() { }

        public void SetReplacementShader(Shader shader, string replacementTag)
        {
            // The shader and tag are only stored, and CopyFrom copies them; no render in this stub
            // uses them. In Unity, later renders of the camera use the replacement shader until
            // ResetReplacementShader.
            m_ReplacementShader = shader;
            m_ReplacementTag = replacementTag;
        }

        public void ResetReplacementShader()
        {
            m_ReplacementShader = null;
            m_ReplacementTag = null;
        }

        /// <summary>Runs the render callbacks for this camera; nothing is drawn.</summary>
        public void Render()
        {
            Camera lPrevious = current;
            current = this;
            try
            {
                // The camera's own scripts hear each stage too.
                gameObject.SendMessage("OnPreCull", SendMessageOptions.DontRequireReceiver);
                if (onPreCull != null) onPreCull(this);
                // The renderers it sees (enabled, on an active object, on a layer it draws) are told before drawing.
                foreach (Renderer lRenderer in Object.FindObjectsOfType<Renderer>())
                {
                    if (lRenderer.isVisible && (m_CullingMask & (1 << lRenderer.gameObject.layer)) != 0)
                        lRenderer.gameObject.SendMessage("OnWillRenderObject", SendMessageOptions.DontRequireReceiver);
                }
                gameObject.SendMessage("OnPreRender", SendMessageOptions.DontRequireReceiver);
                if (onPreRender != null) onPreRender(this);
                // Unity also sends OnRenderObject after the scene is drawn, before OnPostRender;
                // this stub never sends OnRenderObject.
                gameObject.SendMessage("OnPostRender", SendMessageOptions.DontRequireReceiver);
                if (onPostRender != null) onPostRender(this);
                RenderImage();
            }
            finally
            {
                current = lPrevious;
            }
        }

        // The image effects on the camera's object (its enabled scripts with OnRenderImage, [ImageEffectOpaque] ones
        // first), chained: each gets the previous one's image and writes a temporary texture of the camera's size, the
        // last writes the target texture (null: the screen).
        void RenderImage()
        {
            List<KeyValuePair<MonoBehaviour, MethodInfo>> lEffects = new List<KeyValuePair<MonoBehaviour, MethodInfo>>();
            int lOpaque = 0;
            foreach (MonoBehaviour lBehaviour in GetComponents<MonoBehaviour>())
            {
                MethodInfo lMethod = lBehaviour.enabled ? EngineMessages.Find(lBehaviour.GetType(), "OnRenderImage", 2) : null;
                if (lMethod == null)
                    continue;
                KeyValuePair<MonoBehaviour, MethodInfo> lEffect = new KeyValuePair<MonoBehaviour, MethodInfo>(lBehaviour, lMethod);
                if (lMethod.IsDefined(typeof(ImageEffectOpaque), false))
                    lEffects.Insert(lOpaque++, lEffect);
                else
                    lEffects.Add(lEffect);
            }
            if (lEffects.Count == 0)
                return;
            RenderTexture lSource = RenderTexture.GetTemporary(pixelWidth, pixelHeight, 24);
            for (int i = 0; i < lEffects.Count; i++)
            {
                RenderTexture lDestination = i == lEffects.Count - 1 ? m_TargetTexture : RenderTexture.GetTemporary(pixelWidth, pixelHeight, 24);
                EngineMessages.Call(lEffects[i].Key, lEffects[i].Value, new object[] { lSource, lDestination });
                RenderTexture.ReleaseTemporary(lSource);
                lSource = lDestination;
            }
        }

        public void RenderWithShader(Shader shader, string replacementTag)
        {
            // The shader and tag are ignored, so this does the same as Render. In Unity, this one
            // render draws with the replacement shader.
            Render();
        }

        /// <summary>Copies the other camera's settings and its transform's position and rotation.</summary>
        public void CopyFrom(Camera other)
        {
            m_FieldOfView = other.m_FieldOfView;
            m_NearClipPlane = other.m_NearClipPlane;
            m_FarClipPlane = other.m_FarClipPlane;
            m_Orthographic = other.m_Orthographic;
            m_OrthographicSize = other.m_OrthographicSize;
            m_Aspect = other.m_Aspect;
            m_CullingMask = other.m_CullingMask;
            m_Depth = other.m_Depth;
            m_Rect = other.m_Rect;
            m_TargetTexture = other.m_TargetTexture;
            m_BackgroundColor = other.m_BackgroundColor;
            m_ClearFlags = other.m_ClearFlags;
            m_TransparencySortMode = other.m_TransparencySortMode;
            m_CameraType = other.m_CameraType;
            m_DepthTextureMode = other.m_DepthTextureMode;
            m_UseOcclusionCulling = other.m_UseOcclusionCulling;
            m_ReplacementShader = other.m_ReplacementShader;
            m_ReplacementTag = other.m_ReplacementTag;
            enabled = other.enabled;
            // In Unity, CopyFrom also sets this camera's layer to the other camera's layer; this
            // stub leaves the layer unchanged.
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
        }

        #region Projection

        // Half the view height at one unit in front of the camera (perspective), or half the view
        // height (orthographic).
        float HalfHeightAt(float distance)
        {
            if (m_Orthographic)
                return m_OrthographicSize;
            return distance * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        /// <summary>x, y in 0..1 over the viewport; z is the distance in front of the camera.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float lHalfH = HalfHeightAt(position.z);
            float lHalfW = lHalfH * aspect;
            Vector3 lLocal = new Vector3((position.x * 2f - 1f) * lHalfW, (position.y * 2f - 1f) * lHalfH, position.z);
            return transform.position + transform.rotation * lLocal;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 lLocal = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float lHalfH = HalfHeightAt(m_Orthographic ? 1f : lLocal.z);
            float lHalfW = lHalfH * aspect;
            if (lHalfH == 0f || lHalfW == 0f)
                return new Vector3(0.5f, 0.5f, lLocal.z);
            return new Vector3((lLocal.x / lHalfW + 1f) * 0.5f, (lLocal.y / lHalfH + 1f) * 0.5f, lLocal.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect lPixels = pixelRect;
            return new Vector3((position.x - lPixels.x) / lPixels.width, (position.y - lPixels.y) / lPixels.height, position.z);
        }

        /// <summary>
        /// This is private here, but public in Unity's Camera.
        /// </summary>
        Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect lPixels = pixelRect;
            return new Vector3(position.x * lPixels.width + lPixels.x, position.y * lPixels.height + lPixels.y, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        /// <summary>A ray from the near plane through the viewport point.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 lNear = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            Vector3 lFar = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane + 1f));
            return new Ray(lNear, lFar - lNear);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        #endregion
    }
}
