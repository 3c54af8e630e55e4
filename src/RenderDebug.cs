/*
 * Switches a camera to a debug replacement shader chosen by a static Config that a
 * MoonBug.AddFunction entry cycles. Each camera compares the shared setting with the one it last
 * applied, so a change is applied once per camera in its OnPreCull.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class RenderDebug : MonoBehaviour {

    public enum Config {
        None,
        Decal,
        Transparency,
        Overdraw,
        OverdrawAlpha,
        Depth
    }

    static int s_MoonbugID;

    static Config s_Debug;
    Config m_Previous;

    Camera m_Camera;

    [RuntimeInitializeOnLoadMethod]
    static void RegisterToMoonbug() {
        if( Application.isPlaying ) {
            s_MoonbugID = MoonBug.AddFunction( -1, "Rendering: " + s_Debug.ToString(), ToggleRender );
        }
    }

    /// <summary>
    /// Steps to the next Config in declaration order, wrapping from Depth back to None.
    /// </summary>
    static void ToggleRender() {
        Config[] lConfigs = (Config[])System.Enum.GetValues( typeof( Config ) );
        int lNewConfigIndex = System.Array.IndexOf( lConfigs, s_Debug ) + 1;
        s_Debug = ( lConfigs.Length == lNewConfigIndex ) ? lConfigs[0] : lConfigs[lNewConfigIndex];
        MoonBug.AddFunction( s_MoonbugID, "Rendering: " + s_Debug.ToString(), ToggleRender );
    }

    private void Awake() {
        RegisterToMoonbug();
        m_Previous = Config.None;

        m_Camera = GetComponent<Camera>();
    }

    private void OnPreCull() {

        // The replacement shader stays on the camera between frames, so work is done only when the
        // setting changes.
        if( s_Debug == m_Previous ) {
            return;
        }

        if( m_Camera == null ) {
            return;
        }

        switch( s_Debug ) {
            case Config.None:
                m_Camera.ResetReplacementShader();
                break;

            case Config.Decal:
                m_Camera.ResetReplacementShader();
                m_Camera.SetReplacementShader( Shader.Find( "Hidden/FFRendering/Debug/Decal" ), "FFDecal" );
                break;

            case Config.Transparency:
                m_Camera.ResetReplacementShader();
                m_Camera.SetReplacementShader( Shader.Find( "Hidden/FFRendering/Debug/Transparency" ), "FFOverDraw" );
                break;

            case Config.Overdraw:
                m_Camera.ResetReplacementShader();
                // An empty tag makes every object render with the replacement shader, not just
                // objects that have a matching tag.
                m_Camera.SetReplacementShader( Shader.Find( "Hidden/FFRendering/Debug/Overdraw" ), string.Empty );
                break;

            case Config.OverdrawAlpha:
                m_Camera.ResetReplacementShader();
                m_Camera.SetReplacementShader( Shader.Find( "Hidden/FFRendering/Debug/OverdrawAlpha" ), "FFOverDraw" );
                break;

            case Config.Depth:
                m_Camera.ResetReplacementShader();
                // Uses the same shader and tag as DepthController's depth pass, showing that depth
                // output on screen.
                m_Camera.SetReplacementShader( Shader.Find( "Hidden/FFRendering/Depth" ), "FFDepthMap" );
                break;

        }

        // Recorded only after the change is applied, so a camera that was missing leaves the
        // change pending.
        m_Previous = s_Debug;

    }

}
