/*
 * Renders a sky layer into a small texture for each game camera that has an FFSkybox, and exposes
 * that texture to shaders as the global FFR_FogTexture. Static camera callbacks, registered at
 * load, wrap each such camera's frame. Pre-cull takes a temporary texture, has the singleton
 * render a hidden shared camera into it and binds it globally. Post-render unbinds the texture and
 * releases it. The two callbacks share one static buffer, so each pre-cull must be followed by its
 * post-render before the next pre-cull.
 */
using UnityEngine;
using System;

public class SkyboxController : SingletonMonoBehaviour<SkyboxController>
{
    [SerializeField]
    GameObject m_SkyPrefab;

    static int id_FFR_FogTexture;

    static RenderTexture s_TempRenderBuffer = null;
    static Camera s_Camera = null;

    GameObject m_PrefabInstance = null;

    public override void Awake()
    {
        base.Awake();
        id_FFR_FogTexture = Shader.PropertyToID("FFR_FogTexture");
        // Clearing the prefab and then assigning it back gets past the setter's same-value early
        // return, so the serialized prefab is instantiated on wake.
        var tempPrefab = SkyPrefab;
        SkyPrefab = null;
        SkyPrefab = tempPrefab;
    }

    void Start()
    {
        CheckResources();
    }

    static void CheckResources()
    {
        if (s_Camera != null)
            return;

        GameObject cameraObject = new GameObject("FFSkyboxCamera");
        cameraObject.transform.position = Vector3.zero;
        cameraObject.transform.rotation = Quaternion.identity;
        cameraObject.transform.localScale = Vector3.zero;
        cameraObject.AddComponent<BrivaRo.Utils.DontDestoryOnLoad>();
        cameraObject.hideFlags = HideFlags.HideAndDontSave | HideFlags.HideInInspector;

        s_Camera = cameraObject.AddComponent<Camera>();
        // Kept disabled so it renders only through the explicit Render call, never on its own.
        s_Camera.enabled = false;
        s_Camera.clearFlags = CameraClearFlags.SolidColor;
        s_Camera.backgroundColor = new Color(0, 0, 0, 0);
        s_Camera.useOcclusionCulling = false;
        s_Camera.nearClipPlane = 1;
        s_Camera.farClipPlane = 1000;
        s_Camera.cullingMask = 1 << LayerMask.NameToLayer("FFSkybox");
    }

    public GameObject SkyPrefab
    {
        get { return m_SkyPrefab; }
        set
        {
            // Assigning the current prefab again does nothing and keeps the existing instance.
            if (m_SkyPrefab == value)
                return;

            m_SkyPrefab = value;

            if (m_PrefabInstance != null)
            {
                Destroy(m_PrefabInstance);
                m_PrefabInstance = null;
            }

            if (m_SkyPrefab != null)
            {
                m_PrefabInstance = GameObject.Instantiate<GameObject>(m_SkyPrefab);
                m_PrefabInstance.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector;
                m_PrefabInstance.transform.localPosition = Vector3.zero;
                m_PrefabInstance.transform.localRotation = Quaternion.identity;
                m_PrefabInstance.transform.localScale = Vector3.one;
            }
        }
    }

    [RuntimeInitializeOnLoadMethod]
    static void RegisterCameraRenderCallback()
    {
        // Removing each handler before adding it keeps it subscribed once if this runs again.
        Camera.onPreCull -= Callback_OnPreCull;
        Camera.onPreCull += Callback_OnPreCull;

        Camera.onPostRender -= Callback_OnPostRender;
        Camera.onPostRender += Callback_OnPostRender;
    }

    static void Callback_OnPreCull(Camera lCamera)
    {
        // Only game cameras with an FFSkybox pass. The hidden sky camera has no FFSkybox, so its
        // own Render call, which raises these callbacks too, does not recurse.
        if (lCamera.cameraType != CameraType.Game)
            return;
        if (lCamera.GetComponent<FFSkybox>() == null)
            return;

        // The buffer is an eighth of the camera's pixel size, at least 32 on each side: 1920x1080
        // gives 240x135, and 200x100 gives 32x32.
        int width = Math.Max(32, lCamera.pixelWidth / 8);
        int height = Math.Max(32, lCamera.pixelHeight / 8);

        s_TempRenderBuffer = RenderTexture.GetTemporary(width, height, 32);
        SingletonMonoBehaviour<SkyboxController>.Instance.RenderSkyboxForCamera(lCamera, s_TempRenderBuffer);

        Shader.SetGlobalTexture(id_FFR_FogTexture, s_TempRenderBuffer);
    }

    //Clean up any custom stuff we did on post render
    static void Callback_OnPostRender(Camera lCamera)
    {
        if (lCamera.cameraType != CameraType.Game)
            return;
        if (lCamera.GetComponent<FFSkybox>() == null)
            return;

        Shader.SetGlobalTexture(id_FFR_FogTexture, null);
        RenderTexture.ReleaseTemporary(s_TempRenderBuffer);
        s_TempRenderBuffer = null;
    }

    void RenderSkyboxForCamera(Camera lCamera, RenderTexture lTarget)
    {
        if (lCamera == null)
        {
            Debug.LogError("Requested skybox render for null camera.");
            return;
        }

        CheckResources();

        //Update the fake camera

        s_Camera.transform.position = Vector3.zero;
        s_Camera.transform.localScale = Vector3.one;
        // Only rotation is copied and the position stays at the origin, so the sky follows where
        // the camera looks but not where it stands.
        s_Camera.transform.rotation = lCamera.transform.rotation;

        s_Camera.depthTextureMode = DepthTextureMode.None;
        s_Camera.orthographic = lCamera.orthographic;
        s_Camera.fieldOfView = lCamera.fieldOfView;
        s_Camera.orthographicSize = lCamera.orthographicSize;
        s_Camera.targetTexture = lTarget;

        s_Camera.Render();
        // Clearing the target keeps the camera from holding the temporary texture that post-render
        // releases.
        s_Camera.targetTexture = null;
    }
}
