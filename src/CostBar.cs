/*
 * Shows progress toward a cost with a fill image, an optional "amount / cost" label, and tick and
 * full-bar markers that appear only once the amount reaches the cost. Init stores the cost and can
 * swap the sprite under the sprite parent for a fresh copy of a prefab. UpdatePlayersAmount reuses
 * the stored cost to refresh only the bar, label and markers, so Init must run first.
 */
using UnityEngine;

/// <summary>
/// Class setup for screens which has a cost bar displayed for cost
/// </summary>
public class CostBar : MonoBehaviour
{
	#region Variables

	[SerializeField]
	private UnityEngine.UI.Image m_BarFill;
	[SerializeField]
	private GameObject m_BarFull;
	[SerializeField]
	private UnityEngine.UI.Text m_QuantityText;
	[SerializeField]
	private GameObject m_Tick;
	[SerializeField]
	private Transform m_CostSpriteParent;

	private int m_Cost;

	#endregion

	public void Init(int lCost, int lPlayerAmount, GameObject lCostSpritePrefab)
	{
		m_Cost = lCost;

		// Float division gives the fraction owned, clamped to 1 so a surplus still shows a full
		// bar: 150 owned against 100 gives 1.5, stored as 1, while 30 of 100 gives 0.3.
		float lAmount = (float)lPlayerAmount / (float)m_Cost;

		if (lAmount > 1f)
		{
			lAmount = 1f;
		}

		m_BarFill.fillAmount = lAmount;

		if (m_QuantityText != null)
		{
			m_QuantityText.text = lPlayerAmount.ToString() + " / " + m_Cost.ToString();
		}

		// The exact comparison holds because the clamp writes exactly 1f, and an amount equal to
		// the cost also divides to exactly 1f.
		if (lAmount == 1f)
		{
			if (m_Tick != null)
			{
				m_Tick.SetActive(true);
			}
			
			if (m_BarFull != null)
			{
				m_BarFull.SetActive(true);
			}
		}
		else
		{
			if (m_Tick != null)
			{
				m_Tick.SetActive(false);
			}

			if (m_BarFull != null)
			{
				m_BarFull.SetActive(false);
			}
		}

		if (lCostSpritePrefab != null && m_CostSpriteParent != null)
		{
			// Existing children are destroyed first so that only the new cost sprite stays under
			// the parent.
			foreach (Transform lChild in m_CostSpriteParent)
			{
				GameObject.Destroy(lChild.gameObject);
			}

			GameObject lSprite = GameObject.Instantiate(lCostSpritePrefab, m_CostSpriteParent) as GameObject;
			lSprite.transform.localPosition = Vector3.zero;
			lSprite.transform.localEulerAngles = Vector3.zero;
			lSprite.transform.localScale = Vector3.one;
		}
	}

	public void UpdatePlayersAmount(int lPlayerAmount)
	{
		float lAmount = (float)lPlayerAmount / (float)m_Cost;

		if (lAmount > 1f)
		{
			lAmount = 1f;
		}

		m_BarFill.fillAmount = lAmount;

		if (m_QuantityText != null)
		{
			m_QuantityText.text = lPlayerAmount.ToString() + " / " + m_Cost.ToString();
		}

		if (lAmount == 1f)
		{
			if (m_Tick != null)
			{
				m_Tick.SetActive(true);
			}

			if (m_BarFull != null)
			{
				m_BarFull.SetActive(true);
			}

		}
		else
		{
			if (m_Tick != null)
			{
				m_Tick.SetActive(false);
			}

			if (m_BarFull != null)
			{
				m_BarFull.SetActive(false);
			}

		}
	}
}
