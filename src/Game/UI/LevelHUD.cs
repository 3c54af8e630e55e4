/*
 * Drives the in-level HUD: a shield counter, a pause button and a grid of collectable counters
 * that appear on pickup and fade out by themselves. InitialSetup refreshes the shield display,
 * stores the bean and star totals used in "x/y" labels, and hides every grid item. Each Show
 * method re-arms the HUDCollectedItem on its text's parent, moves it to the end of the grid,
 * writes the count and asks the grid to lay out again.
 */
using UnityEngine;

namespace Game.UI
{
	public class LevelHUD : ZenveVio.UI.UIPanel
	{
		#region Variables

		[SerializeField]
		private UnityEngine.UI.GridLayoutGroup m_CollectedGrid;

		[SerializeField]
		private UnityEngine.UI.Text m_DoodleBeanCount;
		[SerializeField]
		private UnityEngine.UI.Text m_CoinsCollected;
		[SerializeField]
		private UnityEngine.UI.Text m_BlueCoinsCollected;
		[SerializeField]
		private UnityEngine.UI.Text m_Resource1Collected;
		[SerializeField]
		private UnityEngine.UI.Text m_Resource2Collected;
		[SerializeField]
		private UnityEngine.UI.Text m_Resource3Collected;
		[SerializeField]
		private UnityEngine.UI.Text m_StarCollected;

		[SerializeField]
		private GameObject m_ShieldNotifier;
		[SerializeField]
		private UnityEngine.UI.Text m_ShieldsRemainingText;

		/// <summary>
		/// These are the denominators for the bean and star labels. They stay 0 until InitialSetup
		/// stores them, so a label written earlier reads like 3/0.
		/// </summary>
		private int m_DoodleBeansInLevel;
		private int m_StarsInLevel;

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

		protected override void OnGainedFocus()
		{

		}

		protected override void OnLostFocus()
		{

		}

		#endregion

		// This function should be called after the game controller has been setup
		public void InitialSetup(int lDoodleBeansCollected, int lDoodleBeansTotal, int lCoinsCollected, int lResource1Collected, int lBlueCoinsCollected, int lStarsCollected)
		{
			// Setup shield sprite
			SetupShieldUI(BoostManager.Instance.Shield.ShieldCount);

			// Hide all collectables for a fresh new start
			SetDoodleBeanTotal(lDoodleBeansTotal);

			// The collected-stars argument is stored as the star total and becomes the label's
			// denominator: passing 2 makes a later ShowStars(1) read 1/2.
			SetStarTotal(lStarsCollected);

			// Items are hidden after the totals are set, and each one comes back only through its
			// Show method.
			HideCollectedGridItems();
		}

		public void HideCollectedGridItems()
		{
			// Only the grid's direct children are walked; objects deeper down keep their own state
			// but go inactive with their parent.
			foreach (Transform lChild in m_CollectedGrid.transform)
			{
				lChild.gameObject.SetActive(false);
			}
		}

		public void SetupShieldUI(int lShieldsLeft)
		{
			// The notifier follows the shield boost's active flag, not the count, so an active
			// boost with 0 shields still shows x0.
			if (!BoostManager.Instance.Shield.BoostActive)
			{
				m_ShieldNotifier.SetActive(false);
			}
			else
			{
				m_ShieldNotifier.SetActive(true);
				SetShieldText(lShieldsLeft);
			}
		}

		#region Button Callbacks

		public void ButtonEvent_Pause()
		{
			ZenveVio.UI.UIManager.Instance.Push<PausePopup>();
		}

		#endregion

		#region Increment Text

		public void ShowDoodleBeans(int lBeansCollected)
		{
			// The counter's HUDCollectedItem sits on the text's parent. Init makes it opaque and
			// active and restarts its fade timer, so repeated pickups keep it visible.
			HUDCollectedItem lObj = m_DoodleBeanCount.transform.parent.GetComponent<HUDCollectedItem>();
			lObj.Init();
			// Moving it to the last sibling puts the latest pickup at the end of the grid order.
			lObj.transform.SetAsLastSibling();

			SetDoodleBeansText(lBeansCollected);
			// Asks the grid to apply its vertical layout after the reorder and activation.
			m_CollectedGrid.SetLayoutVertical();
		}

		public void ShowCoins(int lCoinsCollected)
		{
			HUDCollectedItem lObj = m_CoinsCollected.transform.parent.GetComponent<HUDCollectedItem>();
			lObj.Init();
			lObj.transform.SetAsLastSibling();

			SetCoinsText(lCoinsCollected);
			m_CollectedGrid.SetLayoutVertical();
		}

		public void ShowBlueCoins(int lBlueCoinsCollected)
		{
			HUDCollectedItem lObj = m_BlueCoinsCollected.transform.parent.GetComponent<HUDCollectedItem>();
			lObj.Init();
			lObj.transform.SetAsLastSibling();

			SetBlueCoinsText(lBlueCoinsCollected);
			m_CollectedGrid.SetLayoutVertical();
		}

		public void ShowResource1(int lResource1Collected)
		{
			HUDCollectedItem lObj = m_Resource1Collected.transform.parent.GetComponent<HUDCollectedItem>();
			lObj.Init();
			lObj.transform.SetAsLastSibling();

			SetResource1Text(lResource1Collected);
			m_CollectedGrid.SetLayoutVertical();
		}

		public void ShowResource2(int lResource2Collected)
		{
			HUDCollectedItem lObj = m_Resource2Collected.transform.parent.GetComponent<HUDCollectedItem>();
			lObj.Init();
			lObj.transform.SetAsLastSibling();

			SetResource2Text(lResource2Collected);
			m_CollectedGrid.SetLayoutVertical();
		}

		public void ShowResource3(int lResource3Collected)
		{
			HUDCollectedItem lObj = m_Resource3Collected.transform.parent.GetComponent<HUDCollectedItem>();
			lObj.Init();
			lObj.transform.SetAsLastSibling();

			SetResource3Text(lResource3Collected);
			m_CollectedGrid.SetLayoutVertical();
		}

		public void ShowStars(int lStarCollected)
		{
			HUDCollectedItem lObj = m_StarCollected.transform.parent.GetComponent<HUDCollectedItem>();
			lObj.Init();
			lObj.transform.SetAsLastSibling();

			SetStarText(lStarCollected);
			m_CollectedGrid.SetLayoutVertical();
		}

		private void SetDoodleBeanTotal(int lDoodleBeansInLevel)
		{
			m_DoodleBeansInLevel = lDoodleBeansInLevel;
		}

		private void SetDoodleBeansText(int lBeansCollected)
		{
			// With a total of 20 stored, 7 collected shows 7/20.
			m_DoodleBeanCount.text = string.Format("{0}/{1}", lBeansCollected, m_DoodleBeansInLevel);
		}

		private void SetCoinsText(int lCoinsCollected)
		{
			m_CoinsCollected.text = lCoinsCollected.ToString();
		}

		private void SetBlueCoinsText(int lBlueCoinsCollected)
		{
			m_BlueCoinsCollected.text = lBlueCoinsCollected.ToString();
		}

		private void SetResource1Text(int lResource1Collected)
		{
			m_Resource1Collected.text = lResource1Collected.ToString();
		}

		private void SetResource2Text(int lResource2Collected)
		{
			m_Resource2Collected.text = lResource2Collected.ToString();
		}

		private void SetResource3Text(int lResource3Collected)
		{
			m_Resource3Collected.text = lResource3Collected.ToString();
		}

		private void SetStarTotal(int lStarsInLevel)
		{
			m_StarsInLevel = lStarsInLevel;
		}

		private void SetStarText(int lStarCollected)
		{
			// With a stored total of 3, 1 collected shows 1/3.
			m_StarCollected.text = string.Format("{0}/{1}", lStarCollected, m_StarsInLevel);
		}

		public void SetShieldText(int lShieldsLeft)
		{
			// Uses the same format as the boss HUD's shield label: 3 shields shows x3.
			m_ShieldsRemainingText.text = "x" + lShieldsLeft.ToString();
		}
		#endregion
	}
}
