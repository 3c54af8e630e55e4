/*
 * Post effect, run before transparent geometry, that passes the frame through an outline shader
 * material created on first use.
 */
using UnityEngine;

[ImageEffectOpaque]
public class FFSobelOutline : MonoBehaviour{

	Material m_Material;

	void Awake () {
	}
	
    void OnPreCull(){}

    [ImageEffectOpaque]
	void OnRenderImage (RenderTexture lSource, RenderTexture lDestination) {
        if (m_Material == null)
        {
            m_Material = new Material( Shader.Find( "FFRendering/PostProcess/FFSobelOutline" ) );
        }

        m_Material.mainTexture = lSource;
        Graphics.Blit(lSource, lDestination, m_Material);
	}
}
