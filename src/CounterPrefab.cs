/*
 * Drives the look of one level token. Init shows exactly one of the active, inactive or complete
 * token objects, chosen from the locked and complete flags, and always shows the number and the
 * stars. It then swaps each star's mesh according to one bit of a packed star value.
 * HideLevelToken turns all of these objects off, and PlayUnlockAnimation plays the "Token_In"
 * clip.
 */
using UnityEngine;

public class CounterPrefab : MonoBehaviour
{
	[SerializeField]
	private GameObject m_ActiveToken;
	[SerializeField]
	private GameObject m_InactiveToken;
	[SerializeField]
	private GameObject m_CompleteToken;
	[SerializeField]
	private GameObject m_StarsParent;
	[SerializeField]
	private MeshFilter[] m_CounterStars;
	[SerializeField]
	private Mesh m_ActiveStarMesh;
	[SerializeField]
	private Mesh m_InactiveStarMesh;
	[SerializeField]
	private GameObject m_Number;
	[SerializeField]
    private Animation m_UnlockAnimation;

	public GameObject Number
	{
		get { return m_Number; }
	}

	public bool isActiveTokenEnabled
	{
		get { return m_ActiveToken.activeSelf; }
	}

	public void Init( bool lLocked, bool lComplete, long lStarRawValue )
	{
		// The locked flag takes priority: a locked level shows only the inactive token, whatever
		// lComplete is.
		if( !lLocked )
		{
			if( lComplete )
			{
				m_ActiveToken.SetActive(false);
				m_InactiveToken.SetActive(false);
				m_CompleteToken.SetActive(true);
				m_Number.SetActive(true);
				m_StarsParent.SetActive(true);
			}
			else
			{
				m_ActiveToken.SetActive(true);
				m_InactiveToken.SetActive(false);
				m_CompleteToken.SetActive(false);
				m_Number.SetActive(true);
				m_StarsParent.SetActive(true);
			}
		}
		else
		{
			m_ActiveToken.SetActive(false);
			m_InactiveToken.SetActive(true);
			m_CompleteToken.SetActive(false);
			m_Number.SetActive(true);
			m_StarsParent.SetActive(true);
		}

		// Bit s of lStarRawValue decides star s. For example, a value of 5 (binary 101) lights
		// stars 0 and 2 and leaves star 1 inactive. Bits at or beyond the array length are
		// ignored.
		for(int s=0;s<m_CounterStars.Length; s++)
		{
			if( ( lStarRawValue & ( 1L << s ) ) != 0 )
			{
				m_CounterStars[s].mesh = m_ActiveStarMesh;
			}
			else
			{
				m_CounterStars[s].mesh = m_InactiveStarMesh;
			}
		}
	}

	public void PlayUnlockAnimation()
	{
		m_UnlockAnimation.Play("Token_In");
	}

	public void HideLevelToken()
	{
		m_ActiveToken.SetActive(false);
		m_InactiveToken.SetActive(false);
		m_CompleteToken.SetActive(false);
		m_Number.SetActive(false);
		m_StarsParent.SetActive(false);
	}
}
