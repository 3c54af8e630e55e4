/*
 * Replaces its camera's image with the linked FFScreenReduction buffer, or passes the source
 * through when that buffer is null.
 */
using UnityEngine;

public class FFScreenReductionUpscale : MonoBehaviour
{
    [SerializeField] private FFScreenReduction m_ReducedBuffer;

    private void OnRenderImage( RenderTexture lSource, RenderTexture lDestination )
	{
		if( m_ReducedBuffer == null ){
			return;
		}

		if( m_ReducedBuffer.Buffer == null ){
			Graphics.Blit( lSource, lDestination );
			return;
		}

		Graphics.Blit( m_ReducedBuffer.Buffer, lDestination );
	}
}
