/*
 * Renders a camera into a texture whose size is the screen divided by a static Factor, and turns
 * on a separate upscale object that draws that texture. At Full the camera renders directly and
 * the upscale object is turned off. The factor is cycled through MoonBug.AddFunction, and each
 * camera applies a change in its next OnPreCull.
 */
using UnityEngine;

public class FFScreenReduction : MonoBehaviour
{
	/// <summary>
	/// Each value is the divisor applied to screen width and height.
	/// </summary>
	public enum Factor
	{
        Full = 1,
		Half = 2,
		Quater = 4,
		Eighth = 8,
        Sixteenth = 16
	}

    [SerializeField] private FFScreenReductionUpscale m_Target;

    static Factor m_Scale = Factor.Full;

    static int s_MoonbugID;

    private Factor m_CurrentFactor = Factor.Full;
    private RenderTexture m_Buffer;

    public RenderTexture Buffer { get { return m_Buffer; } }

    private void Awake(){
        RegisterToMoonbug();
    }

    [RuntimeInitializeOnLoadMethod]
    static void RegisterToMoonbug(){
        if( Application.isPlaying ){
            s_MoonbugID = MoonBug.AddFunction( -1, "Resolution: " + m_Scale.ToString(), ToggleReduction );
        }
    }

    static void ToggleReduction(){
        Factor[] lFactors = (Factor[])System.Enum.GetValues( typeof( Factor ) );
        int lNewFactorIndex = System.Array.IndexOf( lFactors, m_Scale ) + 1;
        m_Scale = ( lFactors.Length == lNewFactorIndex ) ? lFactors[0] : lFactors[lNewFactorIndex];
        MoonBug.AddFunction( s_MoonbugID, "Resolution: " + m_Scale.ToString(), ToggleReduction );
    }


    private void OnPreCull(){
        Camera lMainCam = GetComponent<Camera>();

        if( lMainCam == null ) {
            Debug.LogError( "[FFScreenReduction] Could not find camera despite OnPreCull invoked." );
        }

        // When the factor is unchanged, the buffer is rebuilt only if reduction is on, the camera
        // is enabled and the upscale object has been turned off, for example by LateUpdate.
        if( m_Scale == m_CurrentFactor ){
            if( !lMainCam.enabled || m_Target.gameObject.activeSelf || m_CurrentFactor == Factor.Full ){
                return;
            }
        }

        m_CurrentFactor = m_Scale;

        if( m_Buffer != null ){
            m_Buffer.Release();
            m_Buffer = null;
        }

        if( m_CurrentFactor == Factor.Full ){
            lMainCam.targetTexture = null;
            m_Target.gameObject.SetActive( false );
            return;
        }

        m_Target.gameObject.SetActive( true );

        // Integer division truncates: 1920×1080 gives 960×540 at Half and 120×67 at Sixteenth.
        int lWidth = Screen.width / (int)m_Scale;
        int lHeight = Screen.height / (int)m_Scale;

        m_Buffer = new RenderTexture( lWidth, lHeight, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default );

        if( m_Buffer == null ) {
            Debug.LogError( "[FFScreenReduction] Failed to create reduced render target." );
            lMainCam.targetTexture = null;
            return;
        }

        // Point filtering keeps the enlarged pixels hard-edged when the upscaler blits the buffer.
        m_Buffer.filterMode = FilterMode.Point;
        lMainCam.targetTexture = m_Buffer;
    }

    /// <summary>
    /// When the camera is disabled while reduction is active, frees the buffer and hides the
    /// upscaler, so the next enabled OnPreCull rebuilds both.
    /// </summary>
    private void LateUpdate(){
        Camera lMainCam = GetComponent<Camera>();

        if( !lMainCam.enabled && m_Target.gameObject.activeSelf ){
            if( m_Buffer != null ){
                m_Buffer.Release();
                m_Buffer = null;
            }

            lMainCam.targetTexture = null;
            m_Target.gameObject.SetActive( false );
        }
    }
}
