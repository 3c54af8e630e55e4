using UnityEngine;

namespace Game.UI
{
	/// <summary>
	/// Popup for one boost: shows its name, art, description and owned quantity, and lets the
	/// player activate it or dismiss.
	/// </summary>
	public class BoostActivationPopup : ZenveVio.UI.UIPanel
	{
		#region Variables

		[SerializeField]
		private UnityEngine.UI.Text m_BoostNameText;
		[SerializeField]
		private UnityEngine.UI.Image m_BoostImage;
		[SerializeField]
		private UnityEngine.UI.Text m_BoostQuantity;
		[SerializeField]
		private UnityEngine.UI.Text m_BoostDescription;

		BoostBase m_Boost;

		#endregion

		#region UIPanel Callbacks

		protected override void OnPushedToStack()
		{

		}

		protected override void OnPoppedFromStack()
		{

		}

		protected override void OnShow()
		{

		}

		protected override void OnHide()
		{

		}

		/// <summary>
		/// Quantity is refreshed on regaining focus, since a popup pushed above this one may have
		/// changed the owned count. The first focus comes on the push, before InitialSetup.
		/// </summary>
		protected override void OnGainedFocus()
		{
			if (m_Boost != null) m_BoostQuantity.text = "x" + m_Boost.GetBoostQuantity().ToString();
		}

		protected override void OnLostFocus()
		{

		}

		#endregion

		public void InitialSetup(BoostBase lBoost)
		{
			m_Boost = lBoost;
			m_BoostNameText.text = m_Boost.BoostName;
			m_BoostDescription.text = m_Boost.BoostDescription;
			m_BoostImage.sprite = m_Boost.BoostSprite;
			m_BoostQuantity.text = "x" + m_Boost.GetBoostQuantity().ToString();
		}

		#region Button Callbacks

		public void ButtonEvent_ActivateBoost()
		{
			// The popup closes only when ToggleBoost reports success; on failure it stays open so
			// the player can dismiss it.
			if (BoostManager.Instance.ToggleBoost(m_Boost, true))
			{
				ZenveVio.UI.UIManager.Instance.Pop();
			}
		}

		public void ButtonEvent_DismissPopup()
		{
			ZenveVio.UI.UIManager.Instance.Pop();
		}

		#endregion
	}
}
