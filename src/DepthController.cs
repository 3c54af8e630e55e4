/*
 * Renders a depth pass with one hidden, disabled helper camera for each game camera that carries
 * an FFDepthMap. The result is exposed to shaders as the global FFR_DepthTexture during that
 * camera's render. Pre-cull allocates a temporary texture and renders into it, and post-render
 * unsets the global and releases the texture. The shared s_TempRenderBuffer relies on these two
 * callbacks pairing up around each camera.
 */
using UnityEngine;
using BrivaRo.Utils;

public class DepthController{
    static int id_FFR_DepthTexture;
    static RenderTexture s_TempRenderBuffer;
    static Camera s_Camera;

    [RuntimeInitializeOnLoadMethod]
    static void RegisterCameraCallbacks(){
        CheckResources();

        id_FFR_DepthTexture = Shader.PropertyToID( "FFR_DepthTexture" );

        // Removing the handler before adding it keeps a repeated registration from subscribing
        // twice.
        Camera.onPreCull -= Callback_OnPreCull;
        Camera.onPreCull += Callback_OnPreCull;

        Camera.onPostRender -= Callback_OnPostRender;
        Camera.onPostRender += Callback_OnPostRender;
    }

    /// <summary>
    /// Creates the helper camera when it is missing. The camera stays disabled, so it renders only
    /// on the explicit RenderWithShader call.
    /// </summary>
    static void CheckResources(){
        if( s_Camera == null ){
            GameObject lSceneCamera = new GameObject( "FFDepthMapCamera" );
            lSceneCamera.transform.position = Vector3.zero;
            lSceneCamera.transform.rotation = Quaternion.identity;
            lSceneCamera.transform.localScale = Vector3.zero;
            lSceneCamera.AddComponent<DontDestoryOnLoad>();
            lSceneCamera.hideFlags = HideFlags.HideAndDontSave | HideFlags.HideInInspector;
            
            s_Camera = lSceneCamera.AddComponent<Camera>();
            s_Camera.enabled = false;
            s_Camera.clearFlags = CameraClearFlags.SolidColor;
            s_Camera.backgroundColor = new Color( 0.5f, 0.5f, 1.0f, 1.0f );
        }
    }

    static void Callback_OnPreCull( Camera lCamera ){
        if( lCamera.cameraType != CameraType.Game ){
            return;
        }

        if( lCamera.GetComponent<FFDepthMap>() == null ){
            return;
        }

        CheckResources();

        s_TempRenderBuffer = RenderTexture.GetTemporary( lCamera.pixelWidth, lCamera.pixelHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default );

        // CopyFrom overwrites the enabled state, clear flags, background and target, so these are
        // set again after it.
        s_Camera.CopyFrom( lCamera );
        s_Camera.enabled = false;
        s_Camera.clearFlags = CameraClearFlags.SolidColor;
        s_Camera.backgroundColor = new Color( 0.5f, 0.5f, 1.0f, 1.0f );
        s_Camera.targetTexture = s_TempRenderBuffer;
        // Objects are drawn with the replacement shader's subshader that matches their FFDepthMap
        // tag value.
        s_Camera.RenderWithShader( Shader.Find( "Hidden/FFRendering/Depth" ), "FFDepthMap" );
        s_Camera.targetTexture = null;
        Shader.SetGlobalTexture( id_FFR_DepthTexture, s_TempRenderBuffer );
    }

    static void Callback_OnPostRender( Camera lCamera ){
        if( lCamera.cameraType != CameraType.Game ) {
            return;
        }

        if( lCamera.GetComponent<FFDepthMap>() == null ) {
            return;
        }

        Shader.SetGlobalTexture( id_FFR_DepthTexture, null );
        RenderTexture.ReleaseTemporary( s_TempRenderBuffer );
        s_TempRenderBuffer = null;
    }


}
