/*
 * Scales and fades a shadow according to a length value. Show turns the shadow object on or off,
 * and RepositionShadow sets both its scale and its material alpha from the length.
 */
using UnityEngine;

public class BobShadow : MonoBehaviour
{
	public GameObject m_BobShadow;
	public Transform m_BobShadowTransform;
	public Material m_BobShadowMaterial;
	public float m_BobShadowLength = 10f;
    public float m_BobShadowScaleMin = 1f;
    public float m_BobShadowScaleMax = 2f;
    public float m_BobShadowAlphaMax;
    public float m_BobShadowAlphaMin = 0.5f;

    public void Show(bool lShow)
	{
		m_BobShadow.SetActive (lShow);
	}

	public void RepositionShadow(float lOffset, float lLength)
	{
        // The length is turned into t = lLength / m_BobShadowLength. With the defaults, a length
        // of 5 gives t = 0.5 and a uniform scale of 1.5. Lerp clamps t, so lengths past 10 stay at
        // scale 2, and alpha runs from 0.5 down to 0.
        m_BobShadowTransform.localScale = Vector3.Lerp(
            Vector3.one * m_BobShadowScaleMin, Vector3.one * m_BobShadowScaleMax,
            (1f / m_BobShadowLength) * lLength);

        Color color = m_BobShadowMaterial.color;

        color.a = Mathf.Lerp(m_BobShadowAlphaMin, m_BobShadowAlphaMax, (1f / m_BobShadowLength) * lLength);

        m_BobShadowMaterial.color = color;
    }


}
