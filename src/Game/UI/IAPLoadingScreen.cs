/*
 * Waits during a purchase and reveals a back button after a delay. The back button pops the screen
 * and removes the stored product's pending purchase, so SetProductID must be called before it is
 * pressed.
 */
using System.Collections;
using UnityEngine;

namespace Game.UI
{
	public class IAPLoadingScreen : ZenveVio.UI.UIPanel
	{
		#region Variables

		[SerializeField]
		private float m_WaitTime = 15;

		[SerializeField]
		private GameObject m_BackButton;

		private float m_currentTimerValue;
		private string m_ProductID;
		#endregion

		#region UIPanel Callbacks

		protected override void OnPushedToStack()
		{
			m_BackButton.SetActive(false);
		}

		protected override void OnPoppedFromStack()
		{

		}

		protected override void OnShow()
		{
			StartCoroutine(ShowBackButton());
		}

		protected override void OnHide()
		{

		}

		protected override void OnGainedFocus()
		{

		}

		protected override void OnLostFocus()
		{

		}

		#endregion

		public void SetProductID(string lProductID)
		{
			m_ProductID = lProductID;
		}

		IEnumerator ShowBackButton()
		{
			m_currentTimerValue = m_WaitTime;
			// Counts in one-second waits: a wait time of 15 takes 15 steps, and 2.5 takes 3
			// because the loop runs while the value is above zero.
			while (m_currentTimerValue > 0)
			{
				m_currentTimerValue--;
				yield return new WaitForSeconds(1);
			}

			if (m_currentTimerValue <= 0)
			{
				m_BackButton.SetActive(true);
			}
		}

		#region Button Callbacks

		public void ButtonEvent_BackToShip()
		{
			ZenveVio.UI.UIManager.Instance.Pop();

			StoreManagerSystem.StoreDataManager.Instance.RemovePurchaseItem(m_ProductID);
		}

		#endregion
	}
}
