/*
 * Widens the camera's field of view to preCullFOV while Unity culls, so that objects slightly
 * off-screen are not culled. It restores the real field of view in OnWillRenderObject before
 * drawing. OnPreCull caches and swaps the value, and the sanity flag checks that a restore ran
 * between two culls. Both steps do nothing unless overdraw is enabled.
 */
using UnityEngine;

class CameraCullController : SingletonMonoBehaviour<CameraCullController>
{
    public float preCullFOV = 179f;

    [SerializeField]
    private bool m_EnableOverdraw;

    public bool EnableOverdraw
    {
        set
        {
            m_EnableOverdraw = value;
        }
    }

    public float PreCullFOV
    {
        set
        {
            preCullFOV = value;
        }
    }

    private Camera m_MainCamera;
    private float _fovCache;
    private bool m_RenderObjectCalledSanity = false;

    public void Start()
    {
        m_MainCamera = GetComponent<Camera>();
        m_RenderObjectCalledSanity = true;
    }

    public void OnWillRenderObject()
    {
        if (m_EnableOverdraw)
        {
            m_RenderObjectCalledSanity = true;
            m_MainCamera.fieldOfView = _fovCache;
            m_MainCamera.ResetWorldToCameraMatrix();
            m_MainCamera.ResetProjectionMatrix();
        }
    }

    public void OnPreCull()
    {
        if (m_EnableOverdraw)
        {
            if (!m_RenderObjectCalledSanity)
            {
                Debug.LogError("FOV hasn't been reset before render! Expected to get a OnWillRenderObject from CameraCullHackScript! Unless fixed, FOV cull will be used at render stage!");
            }
            // The cached value is what OnWillRenderObject writes back. If the restore never runs,
            // the wide FOV stays in place for rendering, and the next cull caches that wide value.
            _fovCache = m_MainCamera.fieldOfView;
            m_MainCamera.fieldOfView = preCullFOV;
            m_RenderObjectCalledSanity = false;
        }
    }
}
